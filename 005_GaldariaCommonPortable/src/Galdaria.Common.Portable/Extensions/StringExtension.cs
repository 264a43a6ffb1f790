using System.IO;

namespace Galdaria.Common.Portable.Extensions
{
    public static class StringExtension
    {
        /// <summary>The platform's path separator; the app environment sets it at start.</summary>
        public static char PathSeparatorChar { get; set; } = Path.DirectorySeparatorChar;

        /// <summary>Turns both '\' and '/' into the platform's path separator.</summary>
        public static string ToPlatformPathSeparator(this string path)
        {
            // Null stays null. e.g. "a\b/c" becomes "a/b/c" when the separator is '/'.
            return path?.Replace('\\', PathSeparatorChar).Replace('/', PathSeparatorChar);
        }

        public static bool IsNullOrWhiteSpace(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }
    }
}
