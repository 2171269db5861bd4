// Part of MtDialog, the maker's dialog library that the first commit uses but does not hold:
// written here from its callers (DialogBase, CamResourceManager).
using System.IO;
using System.Linq;

namespace MtDialog
{
    /// <summary>
    /// Helpers shared by the dialogs.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Gets the plug-in's application folder, or a folder below it, and creates it if it is
        /// missing. The application folder is a sibling of the folder that holds this assembly:
        /// for "root/startup/MtNxHelper.dll" it is "root/application/". The result always ends with
        /// a separator, so a file name can be appended to it.
        /// </summary>
        /// <param name="parts">Sub-folder names below the application folder, e.g. ("Resource", "Library").</param>
        /// <returns>The full folder path, ending with a directory separator.</returns>
        public static string GetApplicationPath(params string[] parts)
        {
            string assemblyFolder = Path.GetDirectoryName(typeof(Tools).Assembly.Location);
            string path = Path.Combine(Directory.GetParent(assemblyFolder).FullName, "application");

            if (parts != null)
            {
                foreach (string part in parts.Where(p => !string.IsNullOrEmpty(p)))
                {
                    path = Path.Combine(path, part);
                }
            }

            Directory.CreateDirectory(path);

            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}
