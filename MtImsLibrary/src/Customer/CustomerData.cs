namespace MtImsLibrary.Customer
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;

    /// <summary>
    /// 客户个性化数据: objects kept for the current user under a key (form layouts, column
    /// setups), one DataContract XML file a key in a per-user folder. The file names the stored
    /// type, so GetCustomerData gives back an object of the type that was saved.
    /// </summary>
    public static class CustomerData
    {
        private static string folder;

        /// <summary>
        /// The folder of the files; by default "MtImsLibrary/Customer" in the user's local
        /// application data.
        /// </summary>
        public static string Folder
        {
            get => string.IsNullOrEmpty(folder) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MtImsLibrary", "Customer") : folder;
            set => folder = value;
        }

        /// <summary>
        /// The object saved under key, of the type it was saved as; null when nothing is saved
        /// under key or its type is not loaded.
        /// </summary>
        public static object GetCustomerData(string key)
        {
            string path = GetFilePath(key);
            if (!File.Exists(path))
            {
                return null;
            }
            using (XmlReader reader = XmlReader.Create(path))
            {
                reader.MoveToContent();
                Type type = FindType(reader.GetAttribute("Type"));
                if (type == null)
                {
                    return null;
                }
                reader.ReadStartElement();
                reader.MoveToContent();
                return new DataContractSerializer(type).ReadObject(reader);
            }
        }

        /// <summary>
        /// Saves data under key, replacing what was saved there before. The type of data must be
        /// a data contract or serializable.
        /// </summary>
        public static void SaveCustomerData(string key, object data)
        {
            Directory.CreateDirectory(Folder);
            using (XmlWriter writer = XmlWriter.Create(GetFilePath(key), DataContractFile.WriterSettings))
            {
                writer.WriteStartElement("CustomerData");
                writer.WriteAttributeString("Type", data.GetType().FullName);
                new DataContractSerializer(data.GetType()).WriteObject(writer, data);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// One file a key; characters that a file name cannot hold become '_'.
        /// </summary>
        private static string GetFilePath(string key)
        {
            string name = new string(key.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            return Path.Combine(Folder, name + ".xml");
        }

        /// <summary>
        /// The type is looked for in the loaded assemblies, as the plug-in's own assemblies may
        /// not be found by name.
        /// </summary>
        private static Type FindType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return null;
            }
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null) ?? Type.GetType(fullName, false);
        }
    }
}
