using System.IO;

namespace Intuit.Jalrato.Esd.Core.Specific.Utilities
{
    public static class DirectoryUtilities
    {
        /// <summary>
        /// Creates the directory unless it exists; with createParents false its parent must
        /// already exist.
        /// </summary>
        public static void CreateDirectoryIfMissing(string path, bool createParents)
        {
            if (Directory.Exists(path))
            {
                return;
            }
            if (!createParents && !Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new DirectoryNotFoundException("The parent of " + path + " does not exist.");
            }
            Directory.CreateDirectory(path);
        }
    }
}
