/*
 * Runs an Xtream Codes import when the form is first shown, building a Playlist from the selected
 * content types and reporting each step on the progress panel. The Shown handler reads the port
 * from the server address and then awaits GetXtreamData. GetXtreamData does all its work in one
 * pool task: it fetches categories and turns them into groups, fetches streams and files them into
 * those groups, then sets the credentials and the EPG address. When that task ends, DialogResult
 * becomes OK, which closes the dialog. Until then, FormClosing refuses user closes. The caller
 * then reads ReturnedPlaylist and Error.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using M3Controls.InfoPanels;
using M3U8;
using Group = M3U8.Group;
using XtreamParser;

namespace M3_Uditor.Forms
{
    public partial class FormStartXtreamImport : Form
    {
        /// <summary>
        /// Only stores the connection details and content selection; nothing is fetched until the
        /// Shown event runs.
        /// </summary>
        public FormStartXtreamImport(string server, string username, string password, XtreamCodes.Channels options)
        {
            InitializeComponent();
            _server = server;
            _username = username;
            _password = password;
            _options = options;
        }

        /// <summary>
        /// Stays null until the form is shown. It is then replaced by an empty playlist and filled
        /// by the import, so after an Error it may hold only part of the data.
        /// </summary>
        public Playlist ReturnedPlaylist;

        /// <summary>
        /// Whether there has been an error
        /// </summary>
        public bool Error;

        private readonly string _server;
        private readonly string _username;
        private readonly string _password;

        /// <summary>
        /// Its Live, Movies and Series flags decide which of the three category fetches and stream
        /// fetches run; disabled types are skipped entirely.
        /// </summary>
        private readonly XtreamCodes.Channels _options;

        /// <summary>
        /// Set in the Shown handler before the import starts, and read only when the credentials
        /// are built.
        /// </summary>
        private int _port;
        
        #region Events
        private async void FormStartXtreamImport_Shown(object sender, EventArgs e)
        {
            // Created before any network call, so the caller never gets null once the dialog has
            // been shown, even if the import fails early.
            ReturnedPlaylist = new Playlist(false);


            // The port is the digits after the host's colon, as in http://127.0.0.1:8080.
            Regex rgx = new Regex(@"[^/:]+:(?<port>\d+)", RegexOptions.None, TimeSpan.FromMilliseconds(150));
            var match = rgx.Match(_server);
            if (match.Success)
            {
                _port = int.Parse(match.Groups["port"].Value);
            }
            else
            {
                // A server address with no port falls back to the default HTTP port.
                _port = 80;
            }

            // Awaited on the UI thread, so the handler resumes only after the whole import task
            // has finished.
            await GetXtreamData();
        }
        private void FormStartXtreamImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            switch (e.CloseReason)
            {
                case CloseReason.UserClosing:
                    // Closing by the user is refused and only marks Error, so the dialog stays
                    // open until DialogResult is set once the import ends. Mono reports that close
                    // as UserClosing too, so it is let through once DialogResult is OK.
                    if (DialogResult == DialogResult.OK)
                    {
                        break;
                    }
                    e.Cancel = true;
                    Error = true;
                    break;
            }
        }
        #endregion //EventMethods

        #region Methods
        /// <summary>
        /// All fetching and building happens inside the Task.Run body. The awaiting part handles
        /// only parse failures and then always sets DialogResult, whether the import succeeded or
        /// set Error.
        /// </summary>
        private async Task GetXtreamData()
        {
            // Disabled types keep these empty arrays, so the null check and the group loops below
            // find nothing to do for them.
            var categories_live = new XtreamCategory[0];
            var categories_vod = new XtreamCategory[0];
            var categories_series = new XtreamCategory[0];

            Task import = Task.Run(() =>
            {
                if (_options.Live)
                {
                    multiInfoPanel1.TextLeft = "Fetching live categories...";
                    // .Result blocks this pool thread until the fetch completes, so fetches run
                    // one after another in live, vod, series order.
                    categories_live = XtreamCodes.GetCategories(_server, _username, _password, XtreamCodes.CategoryType.Live).Result;
                    multiInfoPanel1.ProgressValue = 10;
                }
                if (_options.Movies)
                {
                    multiInfoPanel1.TextLeft = "Fetching vod categories...";
                    categories_vod = XtreamCodes.GetCategories(_server, _username, _password, XtreamCodes.CategoryType.Vod).Result;
                    multiInfoPanel1.ProgressValue = 20;
                }
                if (_options.Series)
                {
                    multiInfoPanel1.TextLeft = "Fetching series categories...";
                    categories_series = XtreamCodes.GetCategories(_server, _username, _password, XtreamCodes.CategoryType.Series).Result;
                    multiInfoPanel1.ProgressValue = 25;
                }

                // Only an enabled fetch can leave a null here. Returning ends the task normally,
                // so DialogResult is still set to OK, and the caller must check Error to tell this
                // apart from success.
                if (categories_live == null || categories_vod == null || categories_series == null)
                {
                    Error = true;
                    MessageBox.Show("Error fetching data from server", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (_options.Live)
                {
                    multiInfoPanel1.TextLeft = "Creating live groups...";
                    foreach (var xc in categories_live)
                    {
                        // CategoryId must be numeric. int.Parse throws FormatException otherwise,
                        // and the import ends with Error below.
                        ReturnedPlaylist.AddGroup(new Group(xc.CategoryName, ReturnedPlaylist)
                        {
                            GroupId = int.Parse(xc.CategoryId)
                        });
                    }
                }
                multiInfoPanel1.ProgressValue = 30;
                if (_options.Movies)
                {
                    multiInfoPanel1.TextLeft = "Creating vod groups...";
                    foreach (var xc in categories_vod)
                    {
                        // Vod and series groups are marked ContainsVod, while live groups keep the
                        // Group default.
                        ReturnedPlaylist.AddGroup(new Group(xc.CategoryName, ReturnedPlaylist)
                        {
                            GroupId = int.Parse(xc.CategoryId),
                            ContainsVod = true
                        });
                    }
                }
                multiInfoPanel1.ProgressValue = 35;
                if (_options.Series)
                {
                    multiInfoPanel1.TextLeft = "Creating series groups...";
                    foreach (var xc in categories_series)
                    {
                        ReturnedPlaylist.AddGroup(new Group(xc.CategoryName, ReturnedPlaylist)
                        {
                            GroupId = int.Parse(xc.CategoryId),
                            ContainsVod = true
                        });
                    }
                }
                multiInfoPanel1.ProgressValue = 40;


                // A stream fetch that returns null is not treated as an error; the matching assign
                // block below simply skips that type.
                var channels_live = new XtreamChannel[0];
                var channels_vod = new XtreamChannel[0];
                var channels_series = new XtreamChannel[0];


                if (_options.Live)
                {
                    multiInfoPanel1.TextLeft = "Fetching live streams...";
                    channels_live = XtreamCodes.GetChannels(_server, _username, _password, XtreamCodes.ChannelType.Live).Result;
                    multiInfoPanel1.ProgressValue = 50;
                }
                if (_options.Movies)
                {
                    multiInfoPanel1.TextLeft = "Fetching vod streams...";
                    channels_vod = XtreamCodes.GetChannels(_server, _username, _password, XtreamCodes.ChannelType.Vod).Result;
                    multiInfoPanel1.ProgressValue = 55;
                }
                if (_options.Series)
                {
                    multiInfoPanel1.TextLeft = "Fetching series...";
                    channels_series = XtreamCodes.GetChannels(_server, _username, _password, XtreamCodes.ChannelType.Series).Result;
                    multiInfoPanel1.ProgressValue = 60;
                }


                multiInfoPanel1.TextLeft = "Assign live channels...";
                if (channels_live != null)
                {
                    foreach (var channel in channels_live)
                    {
                        var stream = new Stream
                        {
                            Name = channel.DisplayName,
                            OriginalName = channel.DisplayName,
                            StreamId = channel.StreamId,
                            TvgId = channel.ChannelId,
                            TvgName = channel.ChannelId,
                            Logo = channel.LogoUrl != null ? (channel.LogoUrl.Contains("base64") ? string.Empty : channel.LogoUrl) : string.Empty,
                            Url = $"{_server}/{_username}/{_password}/{channel.StreamId}"
                        };
                        if (channel.CategoryId != null)
                        {
                            // Matching compares the group's numeric id printed as text with the
                            // channel's CategoryId string. FirstOrDefault takes the first hit in
                            // Groups order, and a stream with no matching group, or with a null
                            // CategoryId, is not added anywhere.
                            var group = ReturnedPlaylist.Groups.Where(g => g.GroupId.ToString() == channel.CategoryId).FirstOrDefault();

                            group?.AddStream(stream);
                        }
                    }
                }
                multiInfoPanel1.ProgressValue = 70;



                multiInfoPanel1.TextLeft = "Assign vod channels...";
                if (channels_vod != null)
                {
                    foreach (var channel in channels_vod)
                    {
                        var stream = new Stream
                        {
                            Name = channel.DisplayName,
                            OriginalName = channel.DisplayName,
                            StreamId = channel.StreamId,
                            TvgId = channel.ChannelId,
                            TvgName = channel.ChannelId,
                            Logo = channel.LogoUrl != null ? (channel.LogoUrl.Contains("base64") ? string.Empty : channel.LogoUrl) : string.Empty,
                            Url = $"{_server}/{_username}/{_password}/{channel.StreamId}"
                        };
                        if (channel.CategoryId != null)
                        {
                            var group = ReturnedPlaylist.Groups.Where(g => g.GroupId.ToString() == channel.CategoryId).FirstOrDefault();

                            group?.AddStream(stream);
                        }
                    }
                }
                multiInfoPanel1.ProgressValue = 75;


                multiInfoPanel1.TextLeft = "Assign series channels...";
                if (channels_series != null)
                {
                    foreach (var channel in channels_series)
                    {
                        // Series entries use SeriesId and SeriesLogo where live and vod entries
                        // use StreamId and LogoUrl.
                        var stream = new Stream
                        {
                            Name = channel.DisplayName,
                            OriginalName = channel.DisplayName,
                            StreamId = channel.SeriesId,
                            TvgId = channel.ChannelId,
                            TvgName = channel.ChannelId,
                            Logo = channel.SeriesLogo != null ? (channel.SeriesLogo.Contains("base64") ? string.Empty : channel.SeriesLogo) : string.Empty,
                            Url = $"{_server}/{_username}/{_password}/{channel.SeriesId}"
                        };
                        if (channel.CategoryId != null)
                        {
                            var group = ReturnedPlaylist.Groups.Where(g => g.GroupId.ToString() == channel.CategoryId).FirstOrDefault();

                            group?.AddStream(stream);
                        }
                    }
                }
                multiInfoPanel1.ProgressValue = 80;

                multiInfoPanel1.TextLeft = "Creating credentials...";
                
                ReturnedPlaylist.Credentials = new PlaylistCredentials()
                {
                    ServerUri = _server.Replace($":{_port}", string.Empty),
                    Port = _port,
                    Username = _username,
                    Password = _password
                };

                // Each half-second pause keeps the current status text on screen before the next
                // update, adding 1.5 s in total to a finished import.
                Thread.Sleep(500);

                multiInfoPanel1.TextLeft = "Setting epg source...";
                // Unlike ServerUri, the EPG address keeps the port because it is built from the
                // unmodified server string.
                ReturnedPlaylist.XmlTvUrl = _server + "/xmltv.php?username=" + _username + "&password=" + _password;

                Thread.Sleep(500);

                // Equal to the panel's Maximum of 100, so the bar shows full. The earlier steps go
                // 10, 20, 25 through 80, and skipped content types leave their steps unset.
                multiInfoPanel1.ProgressValue = 100;
                multiInfoPanel1.TextLeft = "Finished!";
                Thread.Sleep(500);
            });
            try
            {
                // Awaiting rethrows the exception that faulted the task directly, so the filter
                // sees a FormatException or OverflowException raised by int.Parse in the group
                // loops.
                await import;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // A category id that is not a number ends the import as a failed fetch does.
                Error = true;
                MessageBox.Show("Error fetching data from server", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            // Reached after success, after the null-category return and after a caught parse
            // failure. For a modal dialog this closes the form, and FormClosing lets it through
            // because the result is now OK.
            DialogResult = DialogResult.OK;
        }



        #endregion
    }
}
