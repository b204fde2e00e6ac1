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
        /// Bytes of all the files below the folder. A folder that may not be listed
        /// counts as empty; that is logged, never thrown.
        /// </summary>
        public static long GetDirectorySize(DirectoryInfo directory)
        {
            try
            {
                return directory.GetFiles().Sum(f => f.Length) + directory.GetDirectories().Sum(d => GetDirectorySize(d));
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Warn("FileUtils.GetDirectorySize(): " + directory.FullName + " not listed: " + ex.Message);
                return 0;
            }
        }
    }
}
