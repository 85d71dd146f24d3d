using Newtonsoft.Json;

namespace XtreamParser
{
    /// <summary>
    /// A live or vod stream, or a series, as the player API lists it.
    /// </summary>
    public class XtreamChannel
    {
        [JsonProperty("name")]
        public string DisplayName { get; set; }

        [JsonProperty("stream_id")]
        public int StreamId { get; set; }

        [JsonProperty("epg_channel_id")]
        public string ChannelId { get; set; }

        [JsonProperty("stream_icon")]
        public string LogoUrl { get; set; }

        [JsonProperty("category_id")]
        public string CategoryId { get; set; }

        [JsonProperty("series_id")]
        public int SeriesId { get; set; }

        [JsonProperty("cover")]
        public string SeriesLogo { get; set; }
    }
}
