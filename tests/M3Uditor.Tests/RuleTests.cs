/*
 * Checks the edge cases the jobs rest on: a refused login, how the import splits the port from the
 * server address, and import and EPG errors from StandIn.Faulty servers that answer with the wrong
 * body. It also covers credential completeness, base64 decoding of EPG listings and a stream
 * without programmes. Tests that show forms run them on StandIn's UI thread and rely on
 * StandIn.ShowDialog to close message boxes and end the form.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using M3_Uditor.Forms;
using M3Controls;
using M3U8;
using Newtonsoft.Json;
using XtreamParser;
using Xunit;

namespace M3Uditor.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : IClassFixture<StandIn>
    {
        private readonly StandIn _standIn;

        public RuleTests(StandIn standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public async Task ARefusedLoginGivesNoListsAndNoAccount()
        {
            // A wrong password makes both list calls yield null instead of throwing, and
            // GetUserInfo false. The right password is checked as well, so the false result cannot
            // come from an unreachable server.
            Assert.Null(await XtreamCodes.GetCategories(_standIn.Url, "demo", "wrong", XtreamCodes.CategoryType.Live));
            Assert.Null(await XtreamCodes.GetChannels(_standIn.Url, "demo", "wrong", XtreamCodes.ChannelType.Series));
            Assert.False(XtreamCodes.GetUserInfo(new PlaylistCredentials { ServerUri = "http://127.0.0.1", Port = _standIn.Port, Username = "demo", Password = "wrong" }));
            Assert.True(XtreamCodes.GetUserInfo(new PlaylistCredentials { ServerUri = "http://127.0.0.1", Port = _standIn.Port, Username = "demo", Password = "secret" }));
        }

        /// <summary>
        /// A server without a port is expected to get 80, the HTTP default.
        /// </summary>
        [Theory]
        [InlineData("http://localhost:8080", "http://localhost", 8080)]
        [InlineData("http://127.0.0.1:8080", "http://127.0.0.1", 8080)]
        [InlineData("http://127.0.0.1", "http://127.0.0.1", 80)]
        public void TheImportReadsThePortAfterTheHostsColon(string server, string serverUri, int port)
        {
            // With no content chosen the import fetches nothing, and only builds the credentials.
            var credentials = JobTests.Import(server, new XtreamCodes.Channels()).Credentials;

            Assert.Equal((serverUri, port), (credentials.ServerUri, credentials.Port));
            Assert.Equal($"{serverUri}:{port}", credentials.ServerWithPort);
        }

        [Fact]
        public void AnImportEndsInErrorWhenACategoryIdIsNotANumber()
        {
            // The faulty server answers every action with a category whose id is text. The import
            // is expected to report this through Error rather than throw.
            var server = StandIn.Faulty("[{\"category_id\":\"news\",\"category_name\":\"News\"}]");
            StandIn.OnUiThread(() =>
            {
                using (var form = new FormStartXtreamImport(server, "demo", "secret", new XtreamCodes.Channels { Live = true }))
                {
                    Assert.True(StandIn.ShowDialog(form), "the import did not end by itself");
                    Assert.True(form.Error);
                }
            });
        }

        [Fact]
        public void TheEpgViewerShowsAnErrorWhenTheAnswerIsNotEpg()
        {
            // Only the port is taken from the faulty server's address, since ServerUri must not
            // carry a port.
            var credentials = new PlaylistCredentials { ServerUri = "http://127.0.0.1", Port = new System.Uri(StandIn.Faulty("<html></html>")).Port, Username = "demo", Password = "secret" };
            StandIn.OnUiThread(() =>
            {
                using (var form = new FormEpgViewer(new Playlist(false) { Credentials = credentials }, new Stream { StreamId = 101 }))
                {
                    // The count is read before the form is shown, so the condition holds only
                    // after a new box has been closed and none is still open.
                    var closed = StandIn.MessageBoxesClosed;
                    Assert.True(StandIn.ShowDialog(form, () => StandIn.MessageBoxesClosed > closed && StandIn.MessageBoxes().Length == 0), "no error was shown");
                }
            });
        }

        [Fact]
        public void OnlyFullCredentialsCanConnectAndTheViewerClosesAtOnceWithout()
        {
            Assert.True(new PlaylistCredentials { ServerUri = "http://localhost", Port = 80, Username = "demo", Password = "secret" }.CanConnect);
            Assert.False(new PlaylistCredentials { ServerUri = "http://localhost", Port = 80, Username = "demo" }.CanConnect);

            StandIn.OnUiThread(() =>
            {
                // A playlist that was not imported has empty credentials, so CanConnect is false
                // and the viewer is expected to close at once.
                using (var form = new FormEpgViewer(new Playlist(false), new Stream { StreamId = 101 }))
                {
                    Assert.True(StandIn.ShowDialog(form), "the viewer did not close at once");
                }
            });
        }

        [Fact]
        public void AnEpgListingDecodesItsTitleAndDescription()
        {
            var json = "{\"epg_listings\":[{\"title\":\"Q2Fmw6kgRGVyYnk=\",\"description\":\"TGl2ZQ==\",\"start\":\"2026-12-13 18:00:00\",\"end\":\"2026-12-13 20:00:00\"}]}";

            var listing = JsonConvert.DeserializeObject<EpgListings>(json).Entries.Single();

            Assert.Equal(("Café Derby", "Live"), (listing.Title, listing.Description));
            // The start and end strings are parsed to DateTime values, keeping the hour and day as
            // written.
            Assert.Equal((18, 20, 13), (listing.start.Hour, listing.end.Hour, listing.start.Day));
        }

        [Fact]
        public void TheEpgViewerShowsNoListingsForAStreamWithoutProgrammes()
        {
            var playlist = JobTests.Import(_standIn.Url, new XtreamCodes.Channels { Live = true });
            StandIn.OnUiThread(() =>
            {
                // The second stream of the first live group has no programmes in the sample
                // catalogue.
                using (var form = new FormEpgViewer(playlist, playlist.Groups[0].Streams[1]))
                {
                    var listings = form.Controls.OfType<Panel>().Single();
                    var changes = 0;
                    listings.VisibleChanged += (s, e) => changes++;

                    // Two visibility changes mean the listings panel was shown and then hidden
                    // again.
                    Assert.True(StandIn.ShowDialog(form, () => changes == 2), "the listings were not shown and hidden again");

                    Assert.False(listings.Visible);
                    // The date combo box is expected to stay hidden too when there are no
                    // programmes.
                    Assert.False(form.Controls.OfType<MComboBox>().Single().Visible);
                }
            });
        }
    }
}
