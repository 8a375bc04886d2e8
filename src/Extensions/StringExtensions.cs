using System;
using System.IO;

namespace Renlerix.Enterprise.Infrastructure.Extensions
{
    public static class StringExtensions
    {
        public static bool EqualsIgnoreCase(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EndsWithIgnoreCase(this string text, string value)
        {
            return text.EndsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the text with its first letter in upper case; null stays null.
        /// </summary>
        public static string CapitalizeFirstLetter(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return char.ToUpperInvariant(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// Whether both strings name the same file or directory.
        /// </summary>
        public static bool EqualsPath(this string path, string other)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(other)) return path == other;
            return string.Equals(Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar),
                Path.GetFullPath(other).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the path of the file relative to the directory of the target file.
        /// </summary>
        public static string GetRelativePath(this string target, string file)
        {
            if (string.IsNullOrEmpty(file)) return file;
            string directory = Path.GetDirectoryName(Path.GetFullPath(target));
            var from = new Uri(directory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            var to = new Uri(Path.GetFullPath(file));
            if (from.Scheme != to.Scheme) return file;
            string relative = Uri.UnescapeDataString(from.MakeRelativeUri(to).ToString());
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Combines the directory with a relative (or rooted) path into a full path.
        /// </summary>
        public static string CombinePath(this string directory, string path)
        {
            return Path.GetFullPath(Path.Combine(directory ?? "", path));
        }
    }
}
