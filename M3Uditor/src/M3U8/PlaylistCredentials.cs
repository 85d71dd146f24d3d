namespace M3U8
{
    /// <summary>
    /// The Xtream Codes account a playlist was imported from.
    /// </summary>
    public class PlaylistCredentials
    {
        /// <summary>
        /// The server's address without ":port", such as http://127.0.0.1.
        /// </summary>
        public string ServerUri { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool CanConnect => !string.IsNullOrEmpty(ServerUri) && Port > 0 && !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password);

        /// <summary>
        /// ServerUri and Port joined again, such as http://127.0.0.1:8080.
        /// </summary>
        public string ServerWithPort => $"{ServerUri}:{Port}";
    }
}
