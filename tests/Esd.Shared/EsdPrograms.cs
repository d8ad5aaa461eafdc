// Helpers for the tests of the ESD programs (001, 017, 019): paths in this checkout, a private
// assembly cache with the ConfigUXv4 stand-in, and runs of a program under Mono.
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Esd.Tests
{
    internal static class EsdPrograms
    {
        public static readonly string TestDirectory = Path.GetDirectoryName(typeof(EsdPrograms).Assembly.Location);

        public static readonly string Root = Path.GetFullPath(Path.Combine(TestDirectory, "..", "..", "..", "..", ".."));

        public static string NewDirectory()
        {
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            return directory;
        }

        /// <summary>
        /// A cache prefix (for MONO_GAC_PREFIX) holding the ConfigUXv4 stand-in in the given versions.
        /// </summary>
        public static string NewGac(params string[] versions)
        {
            string prefix = NewDirectory();
            foreach (string version in versions)
            {
                Process install = Start("sh", Quote(Path.Combine(Root, "stubs", "ConfigUXv4", "install.sh")) + " " + Quote(prefix) + " " + version, null, null);
                install.StandardOutput.ReadToEnd();
                install.WaitForExit();
                Assert.Equal(0, install.ExitCode);
            }
            return prefix;
        }

        /// <summary>
        /// Installs an assembly into the cache under the prefix.
        /// </summary>
        public static void GacInstall(string prefix, string assembly)
        {
            Process install = Start("gacutil", "-i " + Quote(assembly) + " -gacdir " + Quote(Path.Combine(prefix, "lib")), null, null);
            install.StandardOutput.ReadToEnd();
            install.WaitForExit();
            Assert.Equal(0, install.ExitCode);
        }

        public static string Quote(string text)
        {
            return "\"" + text + "\"";
        }

        public static Process Start(string fileName, string arguments, string variable, string value)
        {
            ProcessStartInfo info = new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            if (variable != null)
            {
                info.EnvironmentVariables[variable] = value;
            }
            return Process.Start(info);
        }

        /// <summary>
        /// Runs a program under Mono to its end and returns what it wrote.
        /// </summary>
        public static string Run(string program, string arguments, string variable, string value, out int exitCode)
        {
            Process process = Start("mono", Quote(program) + " " + arguments, variable, value);
            // A program that fails shows a dialog and waits.
            bool exited = process.WaitForExit(30000);
            if (!exited)
            {
                process.Kill();
            }
            Assert.True(exited);
            exitCode = process.ExitCode;
            return process.StandardOutput.ReadToEnd();
        }
    }
}
