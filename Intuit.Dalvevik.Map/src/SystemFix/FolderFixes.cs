namespace Intuit.Dalvevik.Map.SystemFix
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;

    public static class FolderMapperStrategy
    {
        /// <summary>
        /// Replaces each %Name% in the path by the special folder of that name (Personal, AppData,
        /// ...) or, failing that, by the environment variable.
        /// </summary>
        public static string ReplaceMacroFolder(string path)
        {
            return Regex.Replace(path ?? string.Empty, "%([^%]+)%", match =>
            {
                Environment.SpecialFolder folder;
                string name = match.Groups[1].Value;
                if (Enum.TryParse(name, true, out folder))
                {
                    return Environment.GetFolderPath(folder);
                }

                return Environment.GetEnvironmentVariable(name) ?? match.Value;
            });
        }
    }

    public static class FolderPermissions
    {
        /// <summary>
        /// Creates the folder when it is missing and checks that a file can be written in it; returns
        /// what is wrong, or an empty string.
        /// </summary>
        public static string EnsureFolderPermissions(string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                string probe = Path.Combine(folder, Path.GetRandomFileName());
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return string.Empty;
            }
            catch (UnauthorizedAccessException)
            {
                return "You do not have permission to write to the folder " + folder + ".";
            }
            catch (IOException e)
            {
                return "The folder " + folder + " can't be used: " + e.Message;
            }
        }
    }
}
