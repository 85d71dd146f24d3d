/*
 * Imports from an Xtream Codes server through the import form, then prints each group with its
 * streams and the XMLTV address. It can also open the EPG viewer for a stream id given as a fourth
 * argument. Exit code 2 means too few arguments, 1 means a failed import or an unknown stream id,
 * and 0 means success.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using M3_Uditor.Forms;
using XtreamParser;

namespace M3_Uditor
{
    internal static class Program
    {
        /// <summary>
        /// Imports live, movies and series from an Xtream Codes server, prints the playlist and, for
        /// a stream id, shows that stream's EPG.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // Server, username and password are required; the stream id is optional.
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: M3Uditor SERVER USERNAME PASSWORD [STREAM_ID]");
                return 2;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // All three kinds are requested, so groups of live channels, movies and series are all
            // printed.
            var options = new XtreamCodes.Channels { Live = true, Movies = true, Series = true };
            using (var import = new FormStartXtreamImport(args[0], args[1], args[2], options))
            {
                import.ShowDialog();
                // ShowDialog returns once the import form closes. Error is checked before the
                // playlist is read, so a failed import returns 1 without using it.
                if (import.Error)
                {
                    return 1;
                }

                var playlist = import.ReturnedPlaylist;
                foreach (var group in playlist.Groups)
                {
                    Console.WriteLine($"{group.GroupId} {group.Name}");
                    foreach (var stream in group.Streams)
                    {
                        Console.WriteLine($"    {stream.StreamId} {stream.Name} {stream.Url}");
                    }
                }
                Console.WriteLine("XMLTV: " + playlist.XmlTvUrl);

                if (args.Length > 3)
                {
                    // The id is compared as text against every stream of every group, and the
                    // first match is used.
                    var stream = playlist.Groups.SelectMany(g => g.Streams).FirstOrDefault(s => s.StreamId.ToString() == args[3]);
                    if (stream == null)
                    {
                        Console.WriteLine($"No stream {args[3]} in the playlist");
                        return 1;
                    }
                    using (var epg = new FormEpgViewer(playlist, stream))
                    {
                        epg.ShowDialog();
                    }
                }
            }
            return 0;
        }
    }
}
