using System.Collections.Generic;

namespace M3U8
{
    public class Group
    {
        public Group(string name, Playlist playlist)
        {
            Name = name;
            Playlist = playlist;
        }

        public string Name { get; set; }

        public Playlist Playlist { get; }

        public int GroupId { get; set; }

        /// <summary>
        /// Whether the group holds movies or series rather than live channels.
        /// </summary>
        public bool ContainsVod { get; set; }

        public List<Stream> Streams { get; } = new List<Stream>();

        public void AddStream(Stream stream)
        {
            Streams.Add(stream);
        }
    }
}
