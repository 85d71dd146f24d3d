/*
 * Plain data for one playlist entry: names, ids, logo and address, with no behaviour.
 */
namespace M3U8
{
    public class Stream
    {
        public string Name { get; set; }

        public string OriginalName { get; set; }

        public int StreamId { get; set; }

        public string TvgId { get; set; }

        public string TvgName { get; set; }

        public string Logo { get; set; }

        public string Url { get; set; }
    }
}
