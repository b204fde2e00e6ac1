using System;
using System.Collections.Generic;

namespace TorritixExcaliburShare
{
    /// <summary>
    /// Windows 10 release names by build number.
    /// </summary>
    public class SystemBuildInfo
    {
        private static readonly SystemBuildInfo s_instance = new SystemBuildInfo();

        private static readonly Dictionary<int, string> s_buildNames = new Dictionary<int, string>
        {
            { 10240, "TH1" }, { 10586, "TH2" }, { 14393, "RS1" }, { 15063, "RS2" }, { 16299, "RS3" },
            { 17134, "RS4" }, { 17763, "RS5" }, { 18362, "19H1" }, { 18363, "19H2" }, { 19041, "20H1" },
            { 19042, "20H2" }, { 19043, "21H1" }, { 19044, "21H2" }, { 19045, "22H2" }
        };

        public static SystemBuildInfo GetInstace()
        {
            return s_instance;
        }

        /// <summary>
        /// The release name of the version's build, e.g. 10.0.18362 gives "19H1"; null when unknown.
        /// </summary>
        public string GetCurrenBuildName(Version version)
        {
            string name;
            return s_buildNames.TryGetValue(version.Build, out name) ? name : null;
        }
    }
}
