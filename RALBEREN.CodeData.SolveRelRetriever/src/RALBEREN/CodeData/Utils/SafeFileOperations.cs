using System;
using System.IO;

namespace RALBEREN.CodeData.Utils
{
    public static class SafeFileOperations
    {
        /// <summary>The folder that temporary files go to.</summary>
        public static string DefaultTempFolder
        {
            get { return Path.GetTempPath(); }
        }

        /// <summary>A new, empty temporary file.</summary>
        public static string GetTempFileName()
        {
            return Path.GetTempFileName();
        }

        /// <summary>
        /// Moves a file into destFolder (created when missing) under newName, or under its own
        /// name when newName is empty. A name already taken gets " (2)", " (3)"... before its
        /// extension. Returns the path the file now has.
        /// </summary>
        public static string SafeMove(string sourcePath, string newName, string destFolder)
        {
            Directory.CreateDirectory(destFolder);
            string name = string.IsNullOrEmpty(newName) ? Path.GetFileName(sourcePath) : newName;
            string target = Path.Combine(destFolder, name);
            for (int n = 2; File.Exists(target); n++)
                target = Path.Combine(destFolder, string.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(name), n, Path.GetExtension(name)));
            File.Move(sourcePath, target);
            return target;
        }
    }
}
