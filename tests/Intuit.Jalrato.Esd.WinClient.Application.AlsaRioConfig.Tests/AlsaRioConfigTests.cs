/*
 * Runs the built configuration launcher as a child process, with MONO_GAC_PREFIX pointing at a new
 * assembly cache holding three versions. It checks that the launcher starts the highest version by
 * numeric comparison, passes on its parsed arguments and returns that program's exit code.
 */
using System.IO;
using Xunit;
using static Esd.Tests.EsdPrograms;

namespace Esd.Tests
{
    public class AlsaRioConfigTests
    {
        static readonly string Program = Path.Combine(Root, "001_IntuitJalratoEsdWinClientApplica", "bin", "Debug", "net48", "Intuit.Jalrato.Esd.WinClient.Application.AlsaRioConfig.exe");

        [Fact]
        public void StartsTheNewestCachedVersionWithTheArgumentsAndReturnsItsExitCode()
        {
            // 4.10 is newer than 4.2 by version, though not by text.
            string gac = NewGac("4.2.0.0", "4.10.0.0", "4.0.1.0");

            string output = Run(Program, "-page \"Shared downloads\"", "MONO_GAC_PREFIX", gac, out int exitCode);

            Assert.Equal("ConfigUXv4 4.10.0.0 ran with: -page Shared downloads", output.Trim());
            Assert.Equal(2, exitCode);
        }
    }
}
