using System.IO;
using System.Xml.Serialization;

namespace utilities
{
    public static class ManifestUtil
    {
        /// <summary>
        /// Reads an object of type T from the XML file.
        /// </summary>
        public static object Deserialize<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
