using System.IO;

namespace TorritixExcaliburShare
{
    /// <summary>
    /// Reads the application session IDs that the apps store, one file per mnemonic, holding the ID.
    /// </summary>
    public class AppSessionManager
    {
        private static readonly string DefaultSessionFolder = Path.Combine(MainOSContents.ExcaliburDataFolder, "appsession");

        /// <summary>
        /// Folder of the session files read when useCurrentSessionFile is true.
        /// </summary>
        public string CurrentSessionFileFullPath { get; set; }

        /// <summary>
        /// The session ID stored for the mnemonic, or empty when there is none.
        /// </summary>
        public string GetApplicationSessionId(string mnemonic, bool useCurrentSessionFile)
        {
            string file = Path.Combine(useCurrentSessionFile ? CurrentSessionFileFullPath : DefaultSessionFolder, mnemonic);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
        }
    }
}
