using System;
using System.Collections.Generic;
using System.IO;

namespace PRIBEVAN
{
    /// <summary>
    /// File searches on disk.
    /// </summary>
    public static class FileSystemUtilities
    {
        /// <summary>
        /// The files under the directory whose names end with the extension. Files with "Test" in
        /// their path below the directory are left out unless includeTests. A missing directory
        /// gives an empty list.
        /// </summary>
        public static List<string> FindFilesInDirectories(string directory, string extension, bool includeTests, SearchOption searchOption)
        {
            var result = new List<string>();
            if (!Directory.Exists(directory))
            {
                return result;
            }

            foreach (string file in Directory.GetFiles(directory, "*" + extension, searchOption))
            {
                if (!file.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!includeTests && file.Substring(directory.Length).IndexOf("Test", StringComparison.Ordinal) >= 0)
                {
                    continue;
                }
                result.Add(file);
            }
            return result;
        }
    }
}
