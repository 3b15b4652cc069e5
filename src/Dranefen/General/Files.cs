using System.Collections.Generic;
using System.IO;

namespace Dranefen.General
{
    /// <summary>
    /// Lists of image files: finding them in a folder and handing them to another program.
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// Lists the files of the folder whose extension is one of extensions (".jpg" or "*.jpg";
        /// an empty one matches every file), in the folder only or in its subfolders too.
        /// </summary>
        public static string[] ListFilesRaw(string folder, string[] extensions, SearchOption searchOption)
        {
            List<string> files = new List<string>();
            foreach (string extension in extensions)
                files.AddRange(Directory.GetFiles(folder, "*" + extension.Trim().TrimStart('*'), searchOption));
            return files.ToArray();
        }

        /// <summary>
        /// Writes the paths, one a line, to a new temporary file and returns the file's path.
        /// </summary>
        public static string SaveListToTemp(string[] paths)
        {
            string listFile = Path.GetTempFileName();
            File.WriteAllLines(listFile, paths);
            return listFile;
        }
    }
}
