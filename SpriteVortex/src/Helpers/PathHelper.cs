using System;
using System.IO;

namespace SpriteVortex.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Gives fullPath relative to the folder of the file outputPath, with '/' separators,
        /// e.g. "../sheets/hero.png" or "hero.png".
        /// </summary>
        public static string MakeRelativePath(string fullPath, string outputPath)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(outputPath)) + Path.DirectorySeparatorChar;
            Uri relative = new Uri(folder).MakeRelativeUri(new Uri(Path.GetFullPath(fullPath)));
            return Uri.UnescapeDataString(relative.ToString());
        }
    }
}
