using MtEntity.Config;
using NXOpen;
using System;
using System.IO;
using System.Reflection;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// Updates the plug-in from the folder that the UpdatePath setting names, which holds the
    /// latest release of the plug-in's startup files. The release there is newer when its
    /// FenroRia.dll carries a higher assembly version than the one running. Startup calls Main
    /// before the server is set, so nothing here uses the server.
    /// </summary>
    public class LanrelorUpdateClass
    {
        /// <summary>
        /// The plug-in's main assembly, the one NX loads; its version is the plug-in's version.
        /// </summary>
        private const string MainAssemblyFileName = "FenroRia.dll";

        /// <summary>
        /// The startup check: asks the user to update only when the update folder holds a newer
        /// version than currentVersion, and updates on Yes. Any failure is only logged, so a
        /// missing or broken update folder never stops the start.
        /// </summary>
        /// <param name="currentVersion">The running plug-in's version, e.g. "1.0.0.0".</param>
        public static void Main(string currentVersion)
        {
            try
            {
                var update = new LanrelorUpdateClass();
                Version.TryParse(currentVersion, out Version current);
                if (update.FindNewerVersion(current) != null)
                {
                    update.AskAndUpdate();
                }
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog($"Lanrelor update check: {ex.Message}");
            }
        }

        /// <summary>
        /// The menu's update: updates after the same prompt when the update folder holds a newer
        /// version than the installed plug-in, and tells the user when it does not.
        /// </summary>
        public void UpdateSystem()
        {
            try
            {
                Version current = InstalledVersion;
                if (FindNewerVersion(current) != null)
                {
                    AskAndUpdate();
                }
                else if (UpdateFolder == null)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, "The update folder (setting UpdatePath) is not set or does not exist.");
                }
                else
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, $"Version {current} is the latest.");
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
            }
        }

        /// <summary>
        /// The plug-in's name, that of its main assembly.
        /// </summary>
        internal static string ProductName => Path.GetFileNameWithoutExtension(MainAssemblyFileName);

        /// <summary>
        /// The installed plug-in's version: that of its main assembly, else of this one.
        /// </summary>
        internal static Version InstalledVersion => GetVersion(PluginFolder) ?? typeof(LanrelorUpdateClass).Assembly.GetName().Version;

        /// <summary>
        /// The folder of the plug-in's startup files, where this assembly is.
        /// </summary>
        private static string PluginFolder => Path.GetDirectoryName(typeof(LanrelorUpdateClass).Assembly.Location);

        /// <summary>
        /// The update folder the settings name, a relative one taken from the application folder;
        /// null when none is set or it does not exist.
        /// </summary>
        private string UpdateFolder
        {
            get
            {
                string path = ConfigData.Config.UpdatePath;
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                path = Path.Combine(ConfigData.ApplicationPath, path);
                return Directory.Exists(path) ? path : null;
            }
        }

        /// <summary>
        /// The version in the update folder when it is higher than current (any version is, when
        /// current is unknown); else null.
        /// </summary>
        private Version FindNewerVersion(Version current)
        {
            string folder = UpdateFolder;
            Version latest = folder == null ? null : GetVersion(folder);
            return latest != null && (current == null || latest > current) ? latest : null;
        }

        /// <summary>
        /// The assembly version of the main assembly in the folder; null when it is not there.
        /// </summary>
        private static Version GetVersion(string folder)
        {
            string path = Path.Combine(folder, MainAssemblyFileName);
            return File.Exists(path) ? AssemblyName.GetAssemblyName(path).Version : null;
        }

        /// <summary>
        /// Asks whether to update; on Yes copies every file of the update folder, subfolders kept,
        /// over the plug-in's startup files. A file there is first moved aside (to *.old), since the
        /// running plug-in's own files are in use. The new version runs from the next start of NX.
        /// </summary>
        private void AskAndUpdate()
        {
            int answer = UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question,
                ToolsRes.Found_the_latest_version_of_Lanrelor_All_NX_programs_will_be_closed_during_the_update_process_Do_you_want_to_continue);
            if (answer != 1)
            {
                return;
            }
            string source = UpdateFolder;
            string target = PluginFolder;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string destination = Path.Combine(target, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                if (File.Exists(destination))
                {
                    File.Delete(destination + ".old");
                    File.Move(destination, destination + ".old");
                }
                File.Copy(file, destination);
            }
            UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ToolsRes.Completed);
        }
    }
}
