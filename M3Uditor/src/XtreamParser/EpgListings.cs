using System.Collections.Generic;
using Newtonsoft.Json;

namespace XtreamParser
{
    /// <summary>
    /// The answer to get_simple_data_table: a stream's programmes.
    /// </summary>
    public class EpgListings
    {
        [JsonProperty("epg_listings")]
        public List<EpgListing> Entries { get; set; }
    }
}
