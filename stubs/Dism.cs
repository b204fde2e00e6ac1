// Stand-in for the DISM image helper: the image versions of WIM files come from the machine
// description file's Wims element.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using utilities;

namespace Microsoft.Dism
{
    public class DismImageInfo
    {
        public Version ProductVersion { get; set; }
    }

    public class DismUtils
    {
        public static DismUtils Instance { get; } = new DismUtils();

        /// <summary>
        /// One image info per Wim element whose Name ends the path; none when the file is missing.
        /// </summary>
        public List<DismImageInfo> GetWimImageInfoCollection(string path)
        {
            return Machine.Items("Wims", "Wim")
                          .Where(w => File.Exists(path) && path.EndsWith((string)w.Attribute("Name"), StringComparison.OrdinalIgnoreCase))
                          .Select(w => new DismImageInfo { ProductVersion = new Version((string)w.Attribute("ProductVersion")) })
                          .ToList();
        }
    }
}
