/*
 * Runs DeleteTempPrintFiles.exe under Mono with a process id and a file path. The tests check that
 * it waits for that process to exit before deleting the file, and that it returns promptly when
 * the file is missing.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DeleteTempPrintFiles.Tests
{
    public class DeleteTempPrintFilesTests
    {
        static Process Start(string fileName, string arguments)
        {
            return Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false });
        }

        /// <summary>
        /// The helper is expected beside the test assembly. The path is quoted because it may hold
        /// spaces.
        /// </summary>
        static string Helper => "\"" + Path.Combine(Path.GetDirectoryName(typeof(DeleteTempPrintFilesTests).Assembly.Location), "DeleteTempPrintFiles.exe") + "\"";

        [Fact]
        public void DeletesTheFileOnlyAfterTheProcessHasExited()
        {
            // GetTempFileName creates the empty file, so the file exists before the helper starts.
            string file = Path.GetTempFileName();
            // The watched process is the test's child, not the helper's.
            Process watched = Start("sleep", "3");
            Process helper = Start("mono", Helper + " " + watched.Id + " \"" + file + "\"");

            // At 1.5 s into the three-second sleep, the helper must still be waiting and the file
            // still present.
            Assert.False(helper.WaitForExit(1500));
            Assert.True(File.Exists(file));

            watched.WaitForExit();
            Assert.True(helper.WaitForExit(10000));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void MissingFileReturnsWithoutWaiting()
        {
            // The 30-second sleep outlives the 10-second wait below, so the helper's exit can come
            // only from the missing file.
            Process watched = Start("sleep", "30");
            try
            {
                Process helper = Start("mono", Helper + " " + watched.Id + " /nonexistent/print.tmp");
                Assert.True(helper.WaitForExit(10000));
            }
            finally
            {
                // Killing the sleep in finally stops it from outliving the test.
                watched.Kill();
            }
        }
    }
}
