using System;
using System.Text;
using Newtonsoft.Json;

namespace XtreamParser
{
    /// <summary>
    /// One programme. The server sends its title and description as base64 of UTF-8 text.
    /// </summary>
    public class EpgListing
    {
        [JsonProperty("start")]
        public DateTime start;

        [JsonProperty("end")]
        public DateTime end;

        [JsonProperty("title")]
        private string EncodedTitle { get; set; }

        [JsonProperty("description")]
        private string EncodedDescription { get; set; }

        public string Title => Decode(EncodedTitle);

        public string Description => Decode(EncodedDescription);

        private static string Decode(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? string.Empty));
        }
    }
}
