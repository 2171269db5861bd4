// Stand-in for the maker's server client (MtServerInterfaceV9): hands out a client that keeps
// the uploaded lists in a local folder instead of sending them to the automation server.
using MtEntity.Server;

namespace MtServerInterfaceV9
{
    /// <summary>
    /// Entry of the server client library.
    /// </summary>
    public static class MainClass
    {
        /// <summary>
        /// Returns the server client (see LocalServer).
        /// </summary>
        public static IMtServer GetServer()
        {
            return new LocalServer();
        }
    }
}
