using System.Collections.Generic;

namespace M3U8
{
    /// <summary>
    /// A playlist of groups of streams, with the server credentials and the XMLTV address it was
    /// imported with.
    /// </summary>
    public class Playlist
    {
        /// <param name="createDefaultGroup">Whether the new playlist holds a default group.</param>
        public Playlist(bool createDefaultGroup)
        {
            if (createDefaultGroup)
            {
                AddGroup(new Group("Default", this));
            }
        }

        public List<Group> Groups { get; } = new List<Group>();

        /// <summary>
        /// Never null: a playlist that was not imported has empty credentials, which cannot connect.
        /// </summary>
        public PlaylistCredentials Credentials { get; set; } = new PlaylistCredentials();

        public string XmlTvUrl { get; set; }

        public void AddGroup(Group group)
        {
            Groups.Add(group);
        }
    }
}
