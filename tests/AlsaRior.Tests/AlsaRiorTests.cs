/*
 * Runs AlsaRior.exe under Mono in two modes. In the first, the program loads an assembly by strong
 * name from a private cache and hands the remaining arguments on to it. In the second, startup
 * mode, it keeps running until a file beside the program is written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using static Esd.Tests.EsdPrograms;

namespace Esd.Tests
{
    public class AlsaRiorTests
    {
        static readonly string Program = Path.Combine(TestDirectory, "AlsaRior.exe");

        [Fact]
        public void ExecuteAssemblyRunsTheNamedAssemblyWithThePassThroughArguments()
        {
            string gac = NewGac("4.2.0.0");
            string name = "Intuit.Jalrato.Esd.WinClient.Application.ConfigUXv4, Version=4.2.0.0, Culture=neutral, PublicKeyToken="
                + string.Concat(Array.ConvertAll(AssemblyName.GetAssemblyName(Program).GetPublicKeyToken(), b => b.ToString("x2")));

            // The exit code is read but not checked; only the output is asserted.
            string output = Run(Program, "-command executeAssembly -assemblyName " + Quote(name) + " -passThroughArgs -command \"two words\"", "MONO_GAC_PREFIX", gac, out int exitCode);

            // Trim drops the line ending written after the text.
            Assert.Equal("ConfigUXv4 4.2.0.0 ran with: -command two words", output.Trim());
        }

        [Fact]
        public void StartupRunsUntilItsOwnFilesChange()
        {
            // The Run key holds no restart entry, so the run that a change ends is not started again.
            string registry = NewDirectory();
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();
            // No variable is passed here, because the run inherits the registry folder set above.
            Process run = Start("mono", Quote(Program) + " -command startup", null, null);
            try
            {
                // Still running after three seconds shows that startup mode does not end on its
                // own.
                Thread.Sleep(3000);
                Assert.False(run.HasExited);

                // Written again until the run ends, as its watch may begin after the first write.
                for (int i = 0; i < 30 && !run.HasExited; i++)
                {
                    // Each write waits up to one second, so the test gives the run about 30
                    // seconds to notice a change.
                    File.WriteAllText(Program + ".changed", "a newer version " + i);
                    run.WaitForExit(1000);
                }
                Assert.True(run.HasExited);
            }
            finally
            {
                // The change file is deleted even when an assert fails, so it cannot end a later
                // run at once.
                File.Delete(Program + ".changed");
                if (!run.HasExited)
                {
                    run.Kill();
                }
            }
        }
    }
}
