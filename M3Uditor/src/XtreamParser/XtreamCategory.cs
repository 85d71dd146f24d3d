/*
 * One category as the player API's JSON sends it, with its id kept as text.
 */
using Newtonsoft.Json;

namespace XtreamParser
{
    public class XtreamCategory
    {
        [JsonProperty("category_id")]
        public string CategoryId { get; set; }

        [JsonProperty("category_name")]
        public string CategoryName { get; set; }
    }
}
