/*
 * Checks that the update service, run by mono-service against a private registry and assembly
 * cache, starts only the one correctly registered plug-in, in a domain of its own, and stops it.
 * The test registers three plug-ins, installs the gateway and this test assembly into a fresh
 * cache, starts the service, polls the log until Start has returned, and then sends kill. It then
 * expects the service's output to hold one start and one stop of the signed plug-in. It also
 * expects log lines, read from where the log ended before the run, giving why the other two
 * entries were skipped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Intuit.Jalrato.Esd.WinClient.Application.UpdateService;
using Microsoft.Win32;
using Xunit;
using static Esd.Tests.EsdPrograms;

namespace Esd.Tests
{
    /// <summary>
    /// A plug-in signed with the service's key; it tells the service's output when it starts and stops.
    /// </summary>
    public class SignedPlugin : ServicePlugin
    {
        /// <summary>
        /// The expected output in the test begins with "Signed", the same text used here and as
        /// this plug-in's registry key.
        /// </summary>
        public SignedPlugin() : base("Signed") { }

        /// <summary>
        /// The test parses the domain name written here as a GUID to show that the plug-in ran
        /// outside the default domain.
        /// </summary>
        public override void Start() { Console.WriteLine(PluginName + " started in " + AppDomain.CurrentDomain.FriendlyName); }

        public override void Stop() { Console.WriteLine(PluginName + " stopped"); }
    }

    public class AlsaRioServiceTests
    {
        /// <summary>
        /// The log's path is fixed, so the file can hold lines from earlier runs, and the test
        /// reads only what is appended after its own start.
        /// </summary>
        static readonly string LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Intuit", "Common", "Update Service", "v4", "Logs", "AlsaRioService.exe.txt");

        /// <summary>
        /// CreateSubKey also opens a key that already exists. A null typeName leaves TypeName
        /// unwritten, which is how the Untyped entry is made.
        /// </summary>
        static void Register(string plugin, string assemblyName, string typeName)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Intuit\Common\Update Service v4\Plugins\" + plugin))
            {
                key.SetValue("AssemblyName", assemblyName);
                if (typeName != null)
                {
                    key.SetValue("TypeName", typeName);
                }
            }
        }

        static string ReadLog(long start)
        {
            // the service makes the log (and its folder) a moment after it starts: until then it reads as empty
            if (!File.Exists(LogFile))
            {
                // An empty result only makes the polling loop wait longer; it is not an error.
                return "";
            }
            // FileShare.ReadWrite lets the read succeed while the running service still has the
            // log open for writing.
            using (FileStream stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Position = start;
                return new StreamReader(stream).ReadToEnd();
            }
        }

        [Fact]
        public void StartsOnlyThePluginsSignedWithItsKeyEachInItsOwnDomainAndStopsThem()
        {
            // Mono keeps its emulated registry in this folder, so the registrations start from
            // nothing. The service started below inherits the variable, because a ProcessStartInfo
            // copies the current environment.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewDirectory());
            Register("Signed", typeof(SignedPlugin).Assembly.FullName, typeof(SignedPlugin).FullName);
            // This entry names an assembly from outside this test, which the log must report as of
            // unknown publisher.
            Register("Foreign", "Foreign.Plugin, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0123456789abcdef", "Foreign.Plugin.Worker");
            Register("Untyped", typeof(SignedPlugin).Assembly.FullName, null);
            // This is the log's length before the run; every later read starts here.
            long logStart = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;

            // Plug-ins and the gateway are loaded by their strong names, from the cache.
            string gac = NewDirectory();
            GacInstall(gac, typeof(ServiceGateway).Assembly.Location);
            GacInstall(gac, typeof(SignedPlugin).Assembly.Location);

            string lockFile = Path.Combine(NewDirectory(), "service.lock");
            // --no-daemon keeps the service in the foreground as this test's child, so its output
            // can be read and its id killed. The fresh lock file keeps a lock left by another run
            // out of the way.
            Process service = Start("mono-service", "--no-daemon -l:" + Quote(lockFile) + " " + Quote(Path.Combine(TestDirectory, "AlsaRioService.exe")), "MONO_GAC_PREFIX", gac);
            string output;
            try
            {
                // The service takes the stop signal once its start has returned.
                for (int i = 0; i < 300 && !ReadLog(logStart).Contains("Leaving Start"); i++)
                {
                    // The loop makes at most 300 tries 100 ms apart, about 30 seconds. If the line
                    // never appears, the loop just ends and the asserts below fail.
                    Thread.Sleep(100);
                }
            }
            finally
            {
                // Plain kill sends SIGTERM, which mono-service turns into the service's stop. This
                // runs in finally so a failed wait never leaves the service running.
                Process.Start("kill", service.Id.ToString()).WaitForExit();
                output = service.StandardOutput.ReadToEnd();
                Assert.True(service.WaitForExit(30000));
            }

            // The worker names each plug-in's domain with a new GUID.
            Match run = Regex.Match(output, "^Signed started in (.+)\nSigned stopped\n$");
            // The pattern must match the whole output, so a line written by any other plug-in
            // fails the test.
            Assert.True(run.Success, output);
            Assert.True(Guid.TryParse(run.Groups[1].Value, out Guid domain));

            string log = ReadLog(logStart);
            Assert.Contains("Unknown publisher for Foreign.Plugin", log);
            Assert.Contains("Untyped - TypeName was not set.", log, StringComparison.OrdinalIgnoreCase);
            // Only one of the three registered entries is counted.
            Assert.Contains("Found 1 plugins", log);
            Assert.Contains("Unloaded ", log);
        }
    }
}
