/*
 * Runs the update service plugin end to end under mono-service against a test delivery server, in
 * Manual override mode, where marker files in a directory start each worker. A collection fixture
 * first points Mono's registry at a new directory and registers the plugin type there, before any
 * test of the collection touches the registry. The test registers three applications with
 * different automatic update settings and serves each one an update. It then starts the service,
 * drives the check, download and install workers in turn, and sends the broadcast requests.
 * Finally it kills the service and checks the log, the update history and the installed file.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Tests;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using Microsoft.Win32;
using Xunit;
using static Esd.Tests.EsdPrograms;

namespace Intuit.Jalrato.Esd.WinClient.Application.Tests
{
    /// <summary>
    /// The plug-in under mono-service (017), in manual override mode, against the stand-in delivery server.
    /// </summary>
    /// <summary>
    /// The plug-in registered where the service looks, in a registry of its own. Mono reads the registry's path once:
    /// this runs before any test of the collection opens it.
    /// </summary>
    public class PluginRegistration
    {
        /// <summary>
        /// xUnit builds this once per collection, before its tests run. The registry path has to be
        /// set before the first Registry access. The two values name the assembly and type that the
        /// service later logs as started.
        /// </summary>
        public PluginRegistration()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewDirectory());
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Intuit\Common\Update Service v4\Plugins\UpdateService"))
            {
                key.SetValue("AssemblyName", typeof(UpdateServicePlugin).Assembly.FullName);
                key.SetValue("TypeName", typeof(UpdateServicePlugin).FullName);
            }
        }
    }

    /// <summary>
    /// Both HandlerTests and ServiceTests join the "Service" collection, so xUnit runs their tests
    /// one after another and shares this single fixture between them.
    /// </summary>
    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<PluginRegistration>
    {
    }

    [Collection("Service")]
    public class ServiceTests
    {
        /// <summary>
        /// The service's log lives in the common application data folder and is kept between runs,
        /// so the test reads only what was appended after its recorded start offset.
        /// </summary>
        static readonly string LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Intuit", "Common", "Update Service", "v4", "Logs", "AlsaRioService.exe.txt");

        /// <summary>
        /// Serves an update of the application: an installer stand-in package that puts fix.txt into installDirectory.
        /// </summary>
        static DeliveryPackageData Serve(DeliveryServerFixture server, RegisteredApplication app, string installDirectory)
        {
            // Each call uses a new package name and a new product code inside the content, while
            // the installer data's product code stays fixed. INSTALLDIR points at the given
            // directory, where fix.txt later appears.
            string name = "fix" + Guid.NewGuid().ToString("N");
            byte[] content = Encoding.UTF8.GetBytes("ProductCode=" + Guid.NewGuid().ToString("B").ToUpperInvariant() + "\nProductName=Tax fix\nProductVersion=19.1.2\nFile=fix.txt\n");
            return server.ServeInstallerUpdate(app.Id, app.Name, name, content, new MicrosoftInstallerData { ProductCode = "{6F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}", ProductVersion = "19.1.2", InstallCommandLineArgs = "INSTALLDIR=\"" + installDirectory + "\"" }, null);
        }

        static string ReadLog(long start)
        {
            // the service makes the log (and its folder) a moment after it starts: until then it reads as empty
            if (!File.Exists(LogFile))
            {
                return "";
            }
            // The log is opened with FileShare.ReadWrite because the running service may still
            // hold it open for writing. Setting the position skips text written before this run.
            using (FileStream stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Position = start;
                return new StreamReader(stream).ReadToEnd();
            }
        }

        static string WaitFor(string file)
        {
            // Polls every 100 ms for up to 1200 tries, about two minutes, then waits 200 ms more
            // so the writer has time to finish. If the file never appears, ReadAllText throws.
            for (int i = 0; i < 1200 && !File.Exists(file); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(200);
            return File.ReadAllText(file);
        }

        [Fact]
        public void AManualTriggerChecksDownloadsAndInstallsForTheApplicationsWhoseSettingAllowsIt()
        {
            // the applications are installed: the msi.dll stand-in's products
            string products = Path.Combine(NewDirectory(), "products");
            // MSISTUB_DB points the msi.dll library at a product list file, which is filled in
            // once the application IDs exist.
            Environment.SetEnvironmentVariable("MSISTUB_DB", products);
            string markers = NewDirectory();
            // Writes the service's config next to its executable. It is the App.config from the
            // build tree, with appSettings inserted after <configuration> that turn on Manual
            // override mode and name the marker directory.
            string config = Path.Combine(TestDirectory, "AlsaRioService.exe.config");
            File.WriteAllText(config, File.ReadAllText(Path.Combine(Root, "017_IntuitJalratoEsdWinClientApplica", "App.config")).Replace("<configuration>",
                "<configuration><appSettings><add key=\"Intuit.Esd.OverrideMode\" value=\"Manual\" /><add key=\"Intuit.Esd.OverrideDirectory\" value=\"" + markers + "\" /></appSettings>"));

            using (var server = new DeliveryServerFixture())
            using (var automatic = new RegisteredApplication())
            using (var checkOnly = new RegisteredApplication())
            using (var scheduled = new RegisteredApplication())
            {
                // Three settings to compare: install automatically, check only, and install
                // automatically but on a schedule starting two hours from now, so this run
                // downloads that update without installing it.
                ConfigurationManager.GetSettings(automatic.Id).AutoUpdateSetting = AutomaticUpdateSetting.AutoInstall;
                ConfigurationManager.GetSettings(checkOnly.Id).AutoUpdateSetting = AutomaticUpdateSetting.AutoCheck;
                ApplicationSettings later = ConfigurationManager.GetSettings(scheduled.Id);
                later.AutoUpdateSetting = AutomaticUpdateSetting.AutoInstall;
                later.AutoInstallSchedule = new InstallSchedule(DateTime.Now.AddHours(2), (DaysOfWeek)127); // every day
                // One tab-separated line per application, so that all three count as installed
                // products.
                File.WriteAllText(products, automatic.Id + "\t2019\t/\tTax\t/tax.msi\n" + checkOnly.Id + "\t2019\t/\tTax\t/tax.msi\n" + scheduled.Id + "\t2019\t/\tTax\t/tax.msi\n");
                string installed = NewDirectory();
                // Only the automatic application's package is kept. Its install is checked later,
                // and its file reference fills the file request.
                DeliveryPackageData update = Serve(server, automatic, installed);
                Serve(server, checkOnly, installed);
                Serve(server, scheduled, installed);
                // without the service, elevation is assumed to be needed for the shared downloads settings
                Assert.True(ConfigurationManager.GetSettings(automatic.Id).ElevationNeededToSetSharedDownloadsClientOrServer);
                // The application is made the shared downloads server before the service starts,
                // so the service's listener has a server to answer for.
                automatic.MakeSharedDownloadsServer();

                // The log's current length marks where this run's output begins; it is 0 when no
                // log exists yet.
                long logStart = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
                string lockFile = Path.Combine(NewDirectory(), "service.lock");
                // --no-daemon keeps mono-service in the foreground as a child the test can kill
                // later. -d sets the working directory, and -l gives a new lock file for each run.
                Process service = Start("mono-service", "--no-daemon -d:" + Quote(TestDirectory) + " -l:" + Quote(lockFile) + " " + Quote(Path.Combine(TestDirectory, "AlsaRioService.exe")), null, null);
                try
                {
                    // Waits up to 30 seconds, in 300 polls of 100 ms, for "Leaving Start" in the
                    // log. The assertion after it then fails if the plugin never started.
                    for (int i = 0; i < 300 && !ReadLog(logStart).Contains("Leaving Start"); i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.Contains("Started " + typeof(UpdateServicePlugin).FullName, ReadLog(logStart));

                    // Each worker is started by creating its _Start marker, and must then write
                    // SUCCESS into its _Finished marker. The order matters: checking finds the
                    // updates, downloading fetches them, and installing applies them.
                    foreach (string worker in new[] { "CheckForUpdatesWorker", "DownloadUpdatesWorker", "InstallUpdatesWorker" })
                    {
                        File.WriteAllText(Path.Combine(markers, worker + "_Start.tmp"), "");
                        Assert.Equal("SUCCESS", WaitFor(Path.Combine(markers, worker + "_Finished.tmp")));
                    }

                    // the service serves the elevated utilities over IPC and answers the shared downloads broadcasts:
                    // where its server is, that it holds the downloaded file, that it has checked for messages
                    Assert.False(ConfigurationManager.GetSettings(automatic.Id).ElevationNeededToSetSharedDownloadsClientOrServer);
                    // The served package's first file reference gives the name, size and signature
                    // that the file request has to match.
                    FileReferenceData file = update.FileContent.FileReferences[0];
                    var requests = new BroadcastMessage[]
                    {
                        new DiscoverSharedDownloadsServerRequest { ApplicationId = automatic.Id },
                        new DiscoverSharedFileRequest { ApplicationId = automatic.Id, FileName = file.LocalPath, FileSize = file.FileSize, SignatureData = file.Signature },
                        new DiscoverSharedMessagesRequest { ApplicationId = automatic.Id }
                    };
                    foreach (BroadcastMessage request in requests)
                    {
                        request.TransactionId = Guid.NewGuid().ToString();
                        // Each request goes to the loopback on the UDP port from the settings,
                        // with a 3000 ms wait. Exactly one answer is expected, and its address
                        // must be a TCP URL ending in GlobalFileCache.
                        BroadcastMessage[] answers = BroadcastListener.Send(request, new IPEndPoint(IPAddress.Loopback, new SettingsDataAccessor().GetSharedDownloadsServerUdpPort()), 3000);
                        Assert.Matches("^tcp://.+:[0-9]+/GlobalFileCache$", Assert.IsAssignableFrom<SharedDownloadsResponse>(Assert.Single(answers)).ServerAddress);
                    }
                }
                finally
                {
                    // Sends kill with its default signal and allows 30 seconds for the exit. This
                    // runs even when an assertion above fails, so the service is not left running.
                    Process.Start("kill", service.Id.ToString()).WaitForExit();
                    Assert.True(service.WaitForExit(30000));
                }
                // The log is read after the exit, so the stop and unload lines are in it.
                string log = ReadLog(logStart);
                Assert.Contains("Stopped " + typeof(UpdateServicePlugin).FullName, log);
                Assert.Contains("Unloaded ", log);

                // The automatic application must show exactly one successful download and one
                // successful install of the served package. The installed fix.txt holds the
                // product name and version from the package content.
                ReadOnlyCollection<UpdateActivity> history = new UpdateManagerModel(automatic.Id).GetUpdateHistory(null, null, null);
                Assert.True(history.OfType<DownloadUpdateActivity>().Single().IsSuccessful);
                InstallUpdateActivity install = history.OfType<InstallUpdateActivity>().Single();
                Assert.True(install.IsSuccessful);
                Assert.Equal(update.InternalName, install.UpdatePackage.InternalName);
                Assert.Equal("Tax fix 19.1.2\n", File.ReadAllText(Path.Combine(installed, "fix.txt")));

                // the application set to check only: its update is known, not downloaded
                var model = new UpdateManagerModel(checkOnly.Id);
                Assert.Empty(model.GetUpdateHistory(null, null, null));
                Assert.Equal(DeliveryPackageDownloadPhase.ReadyToDownload, Assert.Single(model.GetAvailableUpdates()).DownloadPhase);
                // the one to install two hours from now: downloaded, not yet installed
                model = new UpdateManagerModel(scheduled.Id);
                Assert.IsType<DownloadUpdateActivity>(Assert.Single(model.GetUpdateHistory(null, null, null)));
                Assert.Equal(DeliveryPackageDownloadPhase.DownloadCompleted, Assert.Single(model.GetAvailableUpdates()).DownloadPhase);
            }
        }
    }
}
