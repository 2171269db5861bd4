// Part of MtDialog, the maker's dialog library that the first commit uses but does not hold:
// written here from its callers (FenroRia.MainClass: Startup and Mt_Reset_Resource_Files).
using System.Collections.Generic;
using System.IO;
using MtEntity.Config;
using MtImsLibrary.Server;

namespace MtDialog
{
    /// <summary>
    /// 加载配置文件及资源文件: loads the settings, hands the folders they name to the local file
    /// store, and lays out the application folder (the folders and resource files the jobs read).
    /// It can run again at any time: the reset-resource-files menu calls it after Startup.
    /// </summary>
    public static class NxInit
    {
        /// <summary>
        /// LocalFileManager's folder of exported electrode parts when the settings name none.
        /// </summary>
        private const string DefaultElectrodeFolderName = "Electrode";

        /// <summary>
        /// The folders below the application folder that the jobs expect: the macros that switch
        /// the NX application, the CAM tool and holder libraries, and the drawing templates.
        /// </summary>
        private static readonly string[][] ApplicationFolders =
        {
            new[] { "Macro" },
            new[] { "Resource", "Library" },
            new[] { "Resource", "HolderLibrary" },
            new[] { "Template" },
        };

        /// <summary>
        /// The resource files of the application folder, by path below it, with their default
        /// text. NX plays the macros (NXOpenAPI.NoUI_To*) and reads tessUG.config for JT export
        /// (PubTools.GetJtConfigFile); the plug-in itself only names them.
        /// </summary>
        private static readonly Dictionary<string, string> ResourceFiles = new Dictionary<string, string>
        {
            { Path.Combine("Macro", "UG_APP_MODELING.macro"), "# Switches NX to the UG_APP_MODELING application (NXOpenAPI.NoUI_ToUG_APP_MODELING)." },
            { Path.Combine("Macro", "UG_APP_DRAFTING.macro"), "# Switches NX to the UG_APP_DRAFTING application (NXOpenAPI.NoUI_ToUG_APP_DRAFTING)." },
            { Path.Combine("Macro", "UG_APP_MANUFACTURING.macro"), "# Switches NX to the UG_APP_MANUFACTURING application (NXOpenAPI.NoUI_ToUG_APP_MANUFACTURING)." },
            { "tessUG.config", "# JT export settings (ExportTools.ExportJT): NX's defaults." },
        };

        /// <summary>
        /// Loads the settings file of the application folder (ConfigData.Load), sets the local file
        /// store's folders from it, creates the folders the jobs expect and writes the resource
        /// files.
        /// </summary>
        /// <param name="resetResourceFiles">True writes every resource file again with its default
        /// text; false writes only the missing ones.</param>
        public static void Init(bool resetResourceFiles)
        {
            SystemConfig config = ConfigData.Load();

            // The export folder is used only when it exists, as PubTools.GetFileFullNameByReferenceFile
            // does, so both put a part's files in the same place.
            string otherPath = config.ElectrodeExportOtherPath;
            LocalFileManager.PartFolder = !string.IsNullOrEmpty(otherPath) && Directory.Exists(otherPath) ? otherPath : null;
            LocalFileManager.ElectrodeFolderName = string.IsNullOrEmpty(config.ElectrodeFolderName) ? DefaultElectrodeFolderName : config.ElectrodeFolderName;

            // GetApplicationPath creates each folder that is missing.
            foreach (string[] folder in ApplicationFolders)
            {
                Tools.GetApplicationPath(folder);
            }

            string applicationPath = Tools.GetApplicationPath();
            foreach (KeyValuePair<string, string> file in ResourceFiles)
            {
                string path = Path.Combine(applicationPath, file.Key);
                if (resetResourceFiles || !File.Exists(path))
                {
                    File.WriteAllText(path, file.Value + System.Environment.NewLine);
                }
            }
        }
    }
}
