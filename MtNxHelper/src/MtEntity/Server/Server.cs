namespace MtEntity.Server
{
    /// <summary>
    /// Holds the server client that Startup obtains, for the jobs that upload.
    /// </summary>
    public static class Server
    {
        /// <summary>
        /// The server client in use.
        /// </summary>
        public static IMtServer ServerEntrance { get; set; }
    }
}
