using System.IO;
using System.Linq;

namespace Client.Tools.Extensions
{
    /// <summary>
    /// Path helpers that accept either separator, so paths written for Windows also work on Linux.
    /// </summary>
    public static class PathExtensions
    {
        /// <summary>
        /// Joins the parts with the platform separator. A part that starts with a separator is
        /// still appended, not taken as a new root.
        /// </summary>
        public static string CombineOSPlatform(params string[] paths)
        {
            var parts = paths.Where(p => !string.IsNullOrEmpty(p)).Select(p => p.NormalizeToOSPlatform()).ToList();
            if (parts.Count == 0)
                return string.Empty;

            var result = parts[0];
            foreach (var part in parts.Skip(1).Select(p => p.Trim(Path.DirectorySeparatorChar)).Where(p => p.Length > 0))
            {
                result = result.EndsWith(Path.DirectorySeparatorChar) ? result + part : result + Path.DirectorySeparatorChar + part;
            }
            return result;
        }

        /// <summary>
        /// Replaces both '\' and '/' with the separator of the running platform.
        /// </summary>
        public static string NormalizeToOSPlatform(this string path)
        {
            if (path == null)
                return null;
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
