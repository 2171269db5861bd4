using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace MtEntity
{
    /// <summary>
    /// Saves and loads objects as DataContract XML files (CAM tool and holder libraries).
    /// </summary>
    public static class SerializerHelper
    {
        /// <summary>
        /// Writes the object to a temporary file beside the target and then moves it into place,
        /// so a failed write never leaves a half-written library. The folder is created if needed.
        /// </summary>
        public static void SecureSerializeToFile<T>(T obj, string filePath)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(directory);
            string tempPath = filePath + ".tmp";
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var writer = XmlWriter.Create(tempPath, settings))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, obj);
            }
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.Move(tempPath, filePath);
        }

        /// <summary>
        /// Reads an object written by SecureSerializeToFile; a missing file gives the default of T.
        /// A file that holds another type throws, which the callers catch to skip the file.
        /// </summary>
        public static T SecureDeserializeFromFile<T>(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return default(T);
            }
            using (var reader = XmlReader.Create(filePath))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}
