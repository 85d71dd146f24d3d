/*
 * Shows the programme guide for one stream of a playlist in a dialog. Load checks that the
 * playlist can connect and starts a loading animation. Shown then downloads the guide on a worker
 * task, groups its entries by start date into _listings, and fills the date combo box with those
 * dates. Until loading ends, the form's own Paint draws the spinner or a no-data message, and
 * FrameChanged keeps it repainting. The listings panel draws the chosen date's entries itself,
 * shifted by the scroll bar, and the combo box, scroll bar, resize and mouse-move handlers all
 * just invalidate it so it redraws.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using XtreamParser;
using M3Controls;
using M3_Uditor.Properties;

namespace M3_Uditor.Forms
{
    public partial class FormEpgViewer : Form
    {
        /// <summary>
        /// Stream id as text, put straight into the query string of the guide request.
        /// </summary>
        private string stream_id;
        private M3U8.Playlist _playlist;
        /// <summary>
        /// Deserialized server answer; it stays null until DownloadEpg succeeds, which is why Paint
        /// reads it with null-conditional operators.
        /// </summary>
        private EpgListings epg_listings;
        private Image _loadingCircle;
        /// <summary>
        /// Set on the UI thread only after the combo box is filled, so panelListings_Paint draws
        /// nothing before then.
        /// </summary>
        private bool _loadingFinished;
        private bool _showLoadingAnimation = true;
        /// <summary>
        /// Written on the worker task in DownloadEpg and read on the UI thread after the await and
        /// in Paint.
        /// </summary>
        private bool _loadingError;
        /// <summary>
        /// Entries grouped by the current culture's short date string of their start time; the same
        /// keys fill the combo box, so a selected item indexes straight into this dictionary.
        /// </summary>
        private Dictionary<string, List<EpgListing>> _listings;

        public FormEpgViewer(M3U8.Playlist playlist, M3U8.Stream stream)
        {
            InitializeComponent();
            stream_id = stream.StreamId.ToString();
            _playlist = playlist;
            headerText1.Text = "Epg for " + stream.Name;
            _listings = new Dictionary<string, List<EpgListing>>();
        }

        private void FormEpgViewer_Load(object sender, EventArgs e)
        {
            // Closing here ends the dialog before any download is tried.
            if (!_playlist.Credentials.CanConnect)
            {
                Close();
                return;
            }

            //Make the listing panel double buffered to prevent 
            //the panel from having flickering when loading images.
            typeof(Panel).InvokeMember("DoubleBuffered", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, panelListings, new object[] { true });

            //Set up epg loading animation
            _loadingCircle = Resources.loading;
            // Each frame change raises FrameChanged, which invalidates the form so Paint can draw
            // the next frame.
            ImageAnimator.Animate(_loadingCircle, FrameChanged);
        }

        private void FrameChanged(object sender, EventArgs e)
        {
            // Repaints the whole form; FormEpgViewer_Paint advances the frame with UpdateFrames
            // before drawing it.
            Invalidate();
        }


        private void DownloadEpg()
        {
            // Credentials are checked first, so a rejected login shows the error message without
            // sending a guide request.
            if (!XtreamCodes.GetUserInfo(_playlist.Credentials))
            {
                //invalid credentials
                MessageBox.Show("An error occured while loading epg data.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _loadingError = true;
                return;
            }

            using (WebClient wc = new WebClient())
            {
                // Requests the guide for stream_id, with the username and password passed as query
                // parameters.
                string path = $"{_playlist.Credentials.ServerWithPort}/player_api.php?username={_playlist.Credentials.Username}&password={_playlist.Credentials.Password}&action=get_simple_data_table&stream_id={stream_id}";
                try
                {
                    string jstring = wc.DownloadString(path);
                    epg_listings = JsonConvert.DeserializeObject<EpgListings>(jstring);
                }
                catch (Exception ex) when (ex is WebException || ex is JsonException)
                {
                    //unreachable server or data that is not epg
                    MessageBox.Show("An error occured while loading epg data.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _loadingError = true;
                    return;
                }
            }

            //an empty or null answer holds no epg data
            _loadingError = epg_listings?.Entries == null;
        }

        //Sort epg listings by date into dictionary
        private void PopulateLayoutPanels()
        {
            // Entries starting at 20:00 and 22:00 on one day and 01:00 on the next give two keys,
            // the first holding two entries in download order.
            foreach (EpgListing listing in epg_listings.Entries)
            {
                string shortString = listing.start.ToShortDateString();
                if (_listings.ContainsKey(listing.start.ToShortDateString()))
                {
                    _listings[shortString].Add(listing);
                }
                else
                {
                    _listings.Add(listing.start.ToShortDateString(), new List<EpgListing> { listing });
                }
            }
        }

        private async void FormEpgViewer_Shown(object sender, EventArgs e)
        {
            // Download and grouping run off the UI thread so the spinner keeps animating;
            // everything after the await runs back on the UI thread and touches controls.
            await Task.Run(() =>
            {
                DownloadEpg();
                if (!_loadingError)
                {
                    PopulateLayoutPanels();
                }
            });

            // A failed credential check, a failed download or an empty answer sets _loadingError,
            // which ends the load here. The form then shows its message.
            if (_loadingError)
            {
                //no epg is available
                return;
            }

            mComboBoxDates.Items.AddRange(_listings.Keys.ToArray());
            // An empty Entries list passes the error check, so the combo box and label stay hidden
            // here and FormEpgViewer_Paint later hides the panel and scroll bar too.
            mComboBoxDates.Visible = epg_listings.Entries.Count > 0;
            labelEpgDate.Visible = epg_listings.Entries.Count > 0;

            //Select today in combobox
            mComboBoxDates.SelectedItem = DateTime.Now.ToShortDateString();
            // If today's date is not among the keys, SelectedItem stays null and
            // panelListings_Paint returns early until a date is picked.
            _loadingFinished = true;
            panelListings.Visible = true;
            vScrollBarPanel.Visible = true;
            panelListings.Invalidate();
        }

        private void FormEpgViewer_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            //Message area
            Rectangle rect = new Rectangle(0, Height / 2, Width, 50);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;

            // The error message takes priority and replaces the spinner from then on, since
            // _loadingError is never cleared.
            if (_loadingError)
            {
                e.Graphics.DrawString("No EPG data available", Font, Brushes.Black, rect, drawFormat);
                return;
            }

            if (!_showLoadingAnimation)
            {
                return;
            }

            //Epg list count is 0 is returned if the response is invalid, but 
            //credentials are valid
            if (epg_listings?.Entries?.Count == 0)
            {
                // Hides the controls Shown made visible, so only the message remains.
                panelListings.Visible = false;
                vScrollBarPanel.Visible = false;
                mComboBoxDates.Visible = false;
                labelEpgDate.Visible = false;
                e.Graphics.DrawString("No EPG data available", Font, Brushes.Black, rect, drawFormat);
                return;
            }

            if (_showLoadingAnimation)
            {
                ImageAnimator.UpdateFrames(_loadingCircle);
                // The 50 by 50 spinner spans Height/2 - 35 to Height/2 + 15, just above the text
                // centred in the 50-pixel band that starts at Height/2.
                e.Graphics.DrawImage(_loadingCircle, ((Width / 2) - 30), ((Height / 2) - 35), 50, 50);
                e.Graphics.DrawString("Loading EPG...", Font, Brushes.Black, rect, drawFormat);
                return;
            }
        }

        private void mComboBoxDates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The panel paint reads SelectedItem directly, so a repaint is all a date change
            // needs.
            panelListings.Invalidate();
        }

        private void panelListings_Paint(object sender, PaintEventArgs e)
        {
            if (!_loadingFinished)
            {
                return;
            }

            if (mComboBoxDates.SelectedItem == null)
            {
                return;
            }

            // rCount picks the stripe colour; yOffset is the top of the next rectangle and ends as
            // the total drawn height plus a trailing 10-pixel gap, which sets the scroll bar
            // maximum: 900 against a 432-high panel gives 468.
            int rCount = 0;
            int yOffset = 0;

            //Shift the panels position
            e.Graphics.TranslateTransform(0, -vScrollBarPanel.Value);

            // After the translate, drawing at unscrolled positions moves everything up by the
            // scroll value; the whole day is laid out on each paint because every entry's position
            // depends on all the entries before it.
            foreach (var listing in _listings[mComboBoxDates.SelectedItem.ToString()].ToArray())
            {
                string startDate = listing.start.ToShortTimeString();
                string endDate = listing.end.ToShortTimeString();
                string shortDateString = listing.start.ToShortDateString();

                string text = $"{shortDateString}\n{startDate} - {endDate} {listing.Title}\n{listing.Description}";

                //Set rectangle size depending on the height of the text
                int rHeight = (int)e.Graphics.MeasureString(text, Font, panelListings.Width, StringFormat.GenericTypographic).Height + Font.Height;
                // Height is the text measured with wrapping at the panel width plus one font
                // height of padding; a measured 45 with a font height of 15 gives a rectangle 60
                // high.
                Rectangle rect = new Rectangle
                {
                    Location = new Point(0, yOffset),
                    Size = new Size(panelListings.Width - 1, rHeight)
                };
                // Leaves a 10-pixel gap: a rectangle at 0 with height 60 ends at 60, so the next
                // one starts at 70.
                yOffset = rect.Bottom + 10;
                // Even entries, starting with the first, are light gray; odd ones use the system
                // control-light colour.
                if (rCount % 2 == 0)
                {
                    //Alternate the color of the epg rectangles
                    e.Graphics.FillRectangle(Brushes.LightGray, rect);
                }
                else
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, rect);
                }
                e.Graphics.DrawRectangle(Pens.Black, rect);
                e.Graphics.DrawString(text, Font, Brushes.Black, rect);
                rCount++;
            }

            //Update the scrollbar maximum, never below its minimum of 0, which would scroll the
            //listings down when they fit
            vScrollBarPanel.Maximum = Math.Max(0, yOffset - panelListings.Height);
        }

        private void FormEpgViewer_Resize(object sender, EventArgs e)
        {
            // Rectangle widths and wrapped text heights follow the panel width, which follows the
            // form through its anchors.
            panelListings.Invalidate();
        }

        private void vScrollBarPanel_Scroll(object sender, ScrollEventArgs e)
        {
            // The scroll value is read only in panelListings_Paint, so scrolling needs a repaint.
            panelListings.Invalidate();
        }

        private void panelListings_MouseMove(object sender, MouseEventArgs e)
        {
            panelListings.Invalidate();
        }
    }
}
