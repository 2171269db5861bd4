namespace MtImsLibrary
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Writes and reads one object as DataContract XML, the format of every file this library
    /// keeps.
    /// </summary>
    internal static class DataContractFile
    {
        /// <summary>
        /// Indented UTF-8, so the files can be read by eye.
        /// </summary>
        internal static readonly XmlWriterSettings WriterSettings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };

        /// <summary>
        /// Writes data under its own type to path, creating the folder when needed.
        /// </summary>
        internal static void Write(string path, object data)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            using (XmlWriter writer = XmlWriter.Create(path, WriterSettings))
            {
                new DataContractSerializer(data.GetType()).WriteObject(writer, data);
            }
        }

        /// <summary>
        /// Reads a T from path; throws when the file is missing or not a T.
        /// </summary>
        internal static T Read<T>(string path)
        {
            using (XmlReader reader = XmlReader.Create(path))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}
