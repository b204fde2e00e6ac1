using System;
using System.IO;
using System.Linq;
using LogWrapper;

namespace utilities
{
    public static class FileUtils
    {
        /// <summary>
        /// Deletes the file; a failure is logged, never thrown.
        /// </summary>
        public static void DeleteFileQuietly(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                Logger.Warn("FileUtils.DeleteFileQuietly(): " + path + " not deleted: " + ex.Message);
            }
        }

        /// <summary>
        /// Bytes of all the files below the folder.
        /// </summary>
        public static long GetDirectorySize(DirectoryInfo directory)
        {
            return directory.GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        }
    }
}
