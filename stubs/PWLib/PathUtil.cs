// Replacement for the PWLib library, which can't be had here: the two path helpers that
// ObserveThread calls.
using System.IO;

namespace PWLib
{
    public static class PathUtil
    {
        /// <summary>
        /// Returns name with each character that is not valid in a file name replaced by replacement.
        /// </summary>
        public static string CreateValidFilename(string name, string replacement)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c.ToString(), replacement);
            }
            return name;
        }

        /// <summary>
        /// Joins two path parts with one separator, also when the second part is empty.
        /// </summary>
        public static string CombinePaths(string first, string second)
        {
            return first.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + second;
        }
    }
}
