/*
 * Thin wrappers over File: one reads a text file's lines into a list that can be changed, and the
 * other deletes a file.
 */
using System.Collections.Generic;
using System.IO;

namespace utilities
{
    public static class Txt_Utils
    {
        public static List<string> ReadAllLines(string path)
        {
            return new List<string>(File.ReadAllLines(path));
        }

        public static void DeleteTxt(string path)
        {
            File.Delete(path);
        }
    }
}
