// Stand-in support: loads the one machine description file that every stand-in in stubs/
// answers from (the file named by SOS_MACHINE_FILE, else the sample machine.xml beside the
// assembly). Paths in it are relative to its own folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace utilities
{
    internal static class Machine
    {
        public static string FilePath
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("SOS_MACHINE_FILE");
                return string.IsNullOrEmpty(file) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.xml") : file;
            }
        }

        public static XDocument Load()
        {
            return XDocument.Load(FilePath);
        }

        public static string Attribute(string element, string attribute)
        {
            return (string)Load().Root.Element(element)?.Attribute(attribute);
        }

        public static bool Flag(string element, string attribute)
        {
            return string.Equals(Attribute(element, attribute), "true", StringComparison.OrdinalIgnoreCase);
        }

        public static IEnumerable<XElement> Items(string list, string item)
        {
            return Load().Root.Elements(list).Elements(item);
        }

        public static XElement Volume(string label)
        {
            return Items("Volumes", "Volume").FirstOrDefault(v => (string)v.Attribute("Label") == label);
        }

        /// <summary>
        /// The full path of a path attribute, or null when it is absent.
        /// </summary>
        public static string PathOf(XElement element, string attribute)
        {
            string path = (string)element?.Attribute(attribute);
            return path == null ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), path);
        }

        public static string ProgramVersion(Func<XElement, bool> match)
        {
            return (string)Items("Programs", "Program").FirstOrDefault(match)?.Attribute("Version");
        }
    }
}
