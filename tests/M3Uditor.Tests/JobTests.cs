/*
 * Runs the import form, EPG viewer, WaitingDialog, WebClientEx and ThreadManager end to end
 * against the StandIn server shared through the class fixture. Every form is built and shown on
 * StandIn's single UI thread through OnUiThread. StandIn.ShowDialog either waits for a form to end
 * in time or closes it once a condition holds.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using M3_Uditor;
using M3_Uditor.Forms;
using M3Controls;
using M3Controls.Dialogs;
using M3U8;
using XtreamParser;
using Xunit;

namespace M3Uditor.Tests
{
    /// <summary>
    /// One test a job, each through the program's own forms and classes.
    /// </summary>
    public class JobTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// Asks for live, movies and series, so the import fills every group the first test
        /// expects.
        /// </summary>
        private static readonly XtreamCodes.Channels All = new XtreamCodes.Channels { Live = true, Movies = true, Series = true };

        private readonly StandIn _standIn;

        public JobTests(StandIn standIn)
        {
            _standIn = standIn;
        }

        /// <summary>
        /// The playlist is kept in a local because the form exists only inside the UI-thread
        /// action; a failing assertion there is rethrown by OnUiThread on the calling thread.
        /// </summary>
        internal static Playlist Import(string server, XtreamCodes.Channels options)
        {
            Playlist playlist = null;
            StandIn.OnUiThread(() =>
            {
                using (var form = new FormStartXtreamImport(server, "demo", "secret", options))
                {
                    Assert.True(StandIn.ShowDialog(form), "the import did not end by itself");
                    Assert.False(form.Error);
                    playlist = form.ReturnedPlaylist;
                }
            });
            return playlist;
        }

        [Fact]
        public void XtreamImportBuildsGroupsStreamsCredentialsAndXmlTv()
        {
            var playlist = Import(_standIn.Url, All);

            // The expected order has the two live groups first, which is why only they have
            // ContainsVod false.
            Assert.Equal(new[] { "1 News", "2 Sports", "10 Films", "11 Documentaries", "20 Drama", "21 Comedy" }, playlist.Groups.Select(g => $"{g.GroupId} {g.Name}"));
            Assert.Equal(new[] { false, false, true, true, true, true }, playlist.Groups.Select(g => g.ContainsVod));
            Assert.Equal(new[] { 101, 102 }, playlist.Groups[0].Streams.Select(s => s.StreamId));
            var news = playlist.Groups[0].Streams[0];
            // A live stream's URL is expected to be the server, username, password and stream id
            // joined by slashes.
            Assert.Equal(("News One", "news.one", "http://logos.example/news-one.png", $"{_standIn.Url}/demo/secret/101"), (news.Name, news.TvgId, news.Logo, news.Url));
            // A stream sent without a logo is expected to get an empty Logo rather than null.
            Assert.Equal(string.Empty, playlist.Groups[3].Streams.Single().Logo);
            Assert.Equal(302, playlist.Groups[5].Streams.Single().StreamId);
            Assert.Equal(_standIn.Url, playlist.Credentials.ServerWithPort);
            Assert.Equal(("demo", "secret"), (playlist.Credentials.Username, playlist.Credentials.Password));
            Assert.Equal($"{_standIn.Url}/xmltv.php?username=demo&password=secret", playlist.XmlTvUrl);
        }

        [Fact]
        public void EpgViewerListsTheStreamsDaysWithTodayChosen()
        {
            var playlist = Import(_standIn.Url, All);
            StandIn.OnUiThread(() =>
            {
                using (var form = new FormEpgViewer(playlist, playlist.Groups[0].Streams[0]))
                {
                    var dates = form.Controls.OfType<MComboBox>().Single();

                    // The viewer fills its dates without blocking, so the form is closed once an
                    // item is selected instead of waiting for it to end.
                    Assert.True(StandIn.ShowDialog(form, () => dates.SelectedItem != null));

                    Assert.Equal(new[] { DateTime.Today.ToShortDateString(), DateTime.Today.AddDays(1).ToShortDateString() }, dates.Items.Cast<string>());
                    Assert.Equal(DateTime.Today.ToShortDateString(), dates.SelectedItem);
                }
            });
        }

        [Fact]
        public void WaitingDialogRunsItsMethodEndsAndFreesItsOwner()
        {
            StandIn.OnUiThread(() =>
            {
                using (var owner = new Form())
                {
                    owner.Show();
                    var ran = false;
                    using (var dialog = new WaitingDialog(owner, "Working", "A moment", () => { Thread.Sleep(300); ran = true; }))
                    {
                        // The dialog is expected to close by itself once its method returns, after
                        // about 300 ms here.
                        Assert.True(StandIn.ShowDialog(dialog), "the dialog did not end by itself");
                    }
                    Assert.True(ran);
                    Assert.True(owner.Enabled);
                }
            });
        }

        [Fact]
        public void WebClientExFailsOnceItsTimeoutHasPassed()
        {
            // Port 0 lets the system pick a free port. The listener accepts the connection but
            // never answers, so only the client's timeout can end the request.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                var watch = Stopwatch.StartNew();
                var error = Assert.Throws<WebException>(() => new WebClientEx { TimeoutInMs = 500 }.DownloadString($"http://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/"));
                Assert.Equal(WebExceptionStatus.Timeout, error.Status);
                // The lower bound shows the 500 ms timeout was actually waited out; the upper
                // bound allows for a slow machine.
                Assert.InRange(watch.ElapsedMilliseconds, 400, 10000);
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void ThreadManagerStopsTheEarlierWorker()
        {
            // Background threads that sleep forever end only if ThreadManager stops them, and they
            // never keep the test process alive.
            var first = new Thread(() => Thread.Sleep(Timeout.Infinite)) { IsBackground = true };
            var second = new Thread(() => Thread.Sleep(Timeout.Infinite)) { IsBackground = true };

            ThreadManager.Start(first);
            ThreadManager.Start(second);

            // Starting the second thread is expected to stop the first and leave only the second
            // registered.
            Assert.False(first.IsAlive);
            Assert.True(second.IsAlive);
            Assert.Equal(new[] { second }, ThreadManager.Threads);
            ThreadManager.StopAll();
        }
    }
}
