using System;
using System.Threading.Tasks;
using M3_Uditor;
using M3U8;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace XtreamParser
{
    /// <summary>
    /// A client of an Xtream Codes server's player API. Every download goes through WebClientEx, so
    /// a server that does not answer fails after its timeout.
    /// </summary>
    public static class XtreamCodes
    {
        /// <summary>
        /// Which kinds of content to import.
        /// </summary>
        public class Channels
        {
            public bool Live { get; set; }

            public bool Movies { get; set; }

            public bool Series { get; set; }
        }

        public enum CategoryType
        {
            Live,
            Vod,
            Series
        }

        public enum ChannelType
        {
            Live,
            Vod,
            Series
        }

        /// <summary>
        /// The categories of one kind, or null when the server can't be reached or does not answer
        /// with a list, as for a refused login.
        /// </summary>
        public static Task<XtreamCategory[]> GetCategories(string server, string username, string password, CategoryType type)
        {
            string action = "get_" + type.ToString().ToLowerInvariant() + "_categories";
            return Task.Run(() => Download<XtreamCategory[]>(ApiUrl(server, username, password) + "&action=" + action));
        }

        /// <summary>
        /// The streams of one kind, or null when the server can't be reached or does not answer with
        /// a list, as for a refused login.
        /// </summary>
        public static Task<XtreamChannel[]> GetChannels(string server, string username, string password, ChannelType type)
        {
            string action = type == ChannelType.Live ? "get_live_streams" : (type == ChannelType.Vod ? "get_vod_streams" : "get_series");
            return Task.Run(() => Download<XtreamChannel[]>(ApiUrl(server, username, password) + "&action=" + action));
        }

        /// <summary>
        /// Whether the server accepts the account; false too when it can't be reached.
        /// </summary>
        public static bool GetUserInfo(PlaylistCredentials credentials)
        {
            JObject answer = Download<JObject>(ApiUrl(credentials.ServerWithPort, credentials.Username, credentials.Password));
            return (int?)answer?["user_info"]?["auth"] == 1;
        }

        private static string ApiUrl(string server, string username, string password)
        {
            return $"{server}/player_api.php?username={username}&password={password}";
        }

        private static T Download<T>(string url) where T : class
        {
            try
            {
                using (WebClientEx client = new WebClientEx())
                {
                    return JsonConvert.DeserializeObject<T>(client.DownloadString(url));
                }
            }
            catch (Exception)
            {
                // A failed or timed out download, or an answer of another shape.
                return null;
            }
        }
    }
}
