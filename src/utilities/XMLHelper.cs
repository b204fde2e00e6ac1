/*
 * Loads, builds and saves XmlDocument files. A missing file yields a fresh document with the given
 * root, nodes are added under a parent with culture-invariant attribute values, and saving creates
 * the target folder first.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using LogWrapper;

namespace utilities
{
    public static class XMLHelper
    {
        /// <summary>
        /// Loads the file, or makes a new document with the given root when the file is missing;
        /// null when the file cannot be loaded.
        /// </summary>
        public static XmlDocument LoadXMLFile(string path, string rootName)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                if (File.Exists(path))
                {
                    doc.Load(path);
                }
                else
                {
                    // A new document gets the root element, so that CreateNode has a parent to
                    // append under.
                    doc.AppendChild(doc.CreateElement(rootName));
                }
                return doc;
            }
            catch (Exception ex)
            {
                // Any load error, such as malformed XML, is logged and turned into null, so
                // callers must check the result.
                Logger.Error("XMLHelper.LoadXMLFile(): " + path + " cannot be loaded: " + ex.Message);
                return null;
            }
        }

        public static XmlNode CreateNode(XmlDocument doc, XmlNode parentNode, string name, string innerText, Hashtable attributes)
        {
            XmlElement node = doc.CreateElement(name);
            node.InnerText = innerText;
            foreach (DictionaryEntry attribute in attributes)
            {
                // Values are written with the invariant culture, so 1.5 stays "1.5" in every
                // locale.
                node.SetAttribute(attribute.Key.ToString(), Convert.ToString(attribute.Value, CultureInfo.InvariantCulture));
            }
            return parentNode.AppendChild(node);
        }

        public static void SaveXMLFile(XmlDocument doc, string path)
        {
            // The folder is created first so that saving into a new folder works; an existing
            // folder is left as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            doc.Save(path);
        }
    }
}
