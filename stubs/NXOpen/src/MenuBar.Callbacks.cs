// Stand-in for the NX host API: what NxHost lists of the menu bar after Startup.
namespace NXOpen.MenuBar
{
    public partial class MenuBarManager
    {
        /// <summary>The number of context-menu callbacks registered.</summary>
        public int StandInContextMenuCallbacks => contextMenuCallbacks.Count;
    }
}
