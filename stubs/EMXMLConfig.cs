// Stand-in for the vendor's EMXMLConfig assembly: reads and writes a settings object as XML
// with XmlSerializer. It lives in the EMControlWithUnit namespace, which the helper imports.
using System.IO;
using System.Xml.Serialization;

namespace EMControlWithUnit
{
    public static class EMXMLConfig
    {
        public static T ReadXMLFile<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        /// <summary>Creates the file's folder where it is missing.</summary>
        public static void WriteXMLFile<T>(string path, T value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
        }
    }
}
