using System.IO;
using System.Runtime.Serialization;
using System.Xml;

// The settings file is written without XML namespaces, so that it stays plain to read and edit.
[assembly: ContractNamespace("", ClrNamespace = "MtEntity.Config")]
[assembly: ContractNamespace("", ClrNamespace = "MtEntity.Config.Report")]
[assembly: ContractNamespace("", ClrNamespace = "MtEntity.Config.ProgramBill")]

namespace MtEntity.Config
{
    /// <summary>
    /// Holds the plug-in's settings. They live in one DataContract XML file, SystemConfig.xml,
    /// in the application folder; Load reads it (NxInit calls it at startup), SaveConfig writes
    /// it back. Config is never null: it loads on first use, and without a file it starts from
    /// an empty SystemConfig.
    /// </summary>
    public static class ConfigData
    {
        /// <summary>
        /// Name of the settings file in the application folder.
        /// </summary>
        public const string FileName = "SystemConfig.xml";

        private static SystemConfig config;

        /// <summary>
        /// The settings in use.
        /// </summary>
        public static SystemConfig Config
        {
            get
            {
                if (config == null)
                {
                    Load();
                }
                return config;
            }
        }

        private static string applicationPath;

        /// <summary>
        /// Folder the settings were loaded from; relative folders in the settings are taken from
        /// here.
        /// </summary>
        public static string ApplicationPath
        {
            get
            {
                if (config == null)
                {
                    Load();
                }
                return applicationPath;
            }
        }

        /// <summary>
        /// Reads the settings from SystemConfig.xml in the given folder, by default the
        /// application folder beside the plug-in's startup folder
        /// (&lt;folder of MtNxHelper.dll&gt;/../application). A missing file gives an empty
        /// SystemConfig; a file that cannot be read throws.
        /// </summary>
        public static SystemConfig Load(string folder = null)
        {
            applicationPath = folder ?? GetDefaultApplicationPath();
            string path = Path.Combine(applicationPath, FileName);
            if (File.Exists(path))
            {
                using (var reader = XmlReader.Create(path))
                {
                    config = (SystemConfig)new DataContractSerializer(typeof(SystemConfig)).ReadObject(reader);
                }
            }
            else
            {
                config = new SystemConfig();
            }
            return config;
        }

        /// <summary>
        /// Writes the settings in use to SystemConfig.xml in the folder they came from.
        /// </summary>
        public static void SaveConfig()
        {
            SerializerHelper.SecureSerializeToFile(Config, Path.Combine(ApplicationPath, FileName));
        }

        private static string GetDefaultApplicationPath()
        {
            string startup = Path.GetDirectoryName(typeof(ConfigData).Assembly.Location);
            return Path.GetFullPath(Path.Combine(startup, "..", "application"));
        }
    }
}
