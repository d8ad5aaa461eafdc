/*
 * Runs the whole update cycle of a registered application against a test delivery server shared
 * through the DeliveryServer collection: checking for updates, downloading, installing, the update
 * history, pausing, cancelling, a refused installer, hiding, metrics upload and help topics. Each
 * test instance registers its own application, points the installer at its own record file through
 * MSISTUB_DB and installs into its own folder; Dispose removes all three. The asynchronous calls
 * of UpdateManagerModel report through completion events, which the Await helper turns into
 * blocking calls with a timeout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Text;
using System.Threading;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Tests;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Definitions.Metrics;
using Intuit.Jalrato.Esd.Core.Portable.Xml;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using Xunit;

namespace Intuit.Jalrato.Esd.WinClient.Api.Tests
{
    /// <summary>
    /// All tests of the collection share one DeliveryServerFixture, and xUnit does not run them in
    /// parallel with each other.
    /// </summary>
    [Collection("DeliveryServer")]
    public class UpdateTests : IDisposable
    {
        private readonly DeliveryServerFixture mServer;
        /// <summary>
        /// A new registration for each test instance, so what one test serves or installs is not
        /// offered to another.
        /// </summary>
        private readonly RegisteredApplication mApp = new RegisteredApplication();
        private readonly string mInstallDir = Path.Combine(Path.GetTempPath(), "esd-install-" + Guid.NewGuid());

        /// <summary>
        /// xUnit passes the collection's fixture to the constructor.
        /// </summary>
        public UpdateTests(DeliveryServerFixture server)
        {
            mServer = server;
            // the msi.dll stand-in records the products it installs in this test's own database
            Environment.SetEnvironmentVariable("MSISTUB_DB", mInstallDir + ".db");
        }

        /// <summary>
        /// Unregisters the application, then deletes the install folder and the record file;
        /// File.Delete does not throw when the file is missing, so tests that installed nothing
        /// still clean up.
        /// </summary>
        public void Dispose()
        {
            mApp.Dispose();
            if (Directory.Exists(mInstallDir))
            {
                Directory.Delete(mInstallDir, true);
            }
            File.Delete(mInstallDir + ".db");
        }

        /// <summary>
        /// The product code that both the package text and the served installer data name, so the
        /// served update and the installed product match.
        /// </summary>
        private const string ProductCode = "{6F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}";

        /// <summary>
        /// An installer package as the msi.dll stand-in reads it (see the README): the served product, with one file.
        /// </summary>
        private static byte[] Package(string name)
        {
            // Key=value lines: the File line puts the installed file at bin/<name>.txt, which
            // InstalledFile looks for, and the ProductName and ProductVersion values are what the
            // first test expects to find in that file.
            return Encoding.UTF8.GetBytes("ProductCode=" + ProductCode + "\nProductName=" + name + "\nProductVersion=19.1.2\nFile=bin/" + name + ".txt\n");
        }

        private string InstalledFile(string name)
        {
            // Where the installed file must land, given the INSTALLDIR that Serve passes on the
            // installer's command line.
            return Path.Combine(mInstallDir, "bin", name + ".txt");
        }

        /// <summary>
        /// Serves an installer update of the registered application: its file under files/, its description under packages/.
        /// </summary>
        private void Serve(string name, byte[] content)
        {
            // The quoted INSTALLDIR argument sends the installation into this test's folder, even
            // when the path contains spaces.
            mServer.ServeInstallerUpdate(mApp.Id, mApp.Name, name, content, new MicrosoftInstallerData { ProductCode = ProductCode, ProductVersion = "19.1.2", InstallCommandLineArgs = "INSTALLDIR=\"" + mInstallDir + "\"" }, null);
        }

        /// <summary>
        /// Turns an asynchronous operation into a blocking call. The handler is subscribed before
        /// start runs, so a completion that comes at once is not missed. The test fails if no
        /// completion arrives within 60 seconds, and the event arguments of the completion are
        /// returned.
        /// </summary>
        private static T Await<T>(Action<EventHandler<T>> subscribe, Action start) where T : EventArgs
        {
            var done = new ManualResetEvent(false);
            T result = null;
            subscribe((sender, e) => { result = e; done.Set(); });
            start();
            Assert.True(done.WaitOne(60000));
            return result;
        }

        private static CheckForUpdatesCompletedEventArgs Check(UpdateManagerModel model)
        {
            return Await<CheckForUpdatesCompletedEventArgs>(h => model.CheckForUpdatesCompleted += h, model.CheckForUpdatesAsync);
        }

        private static void Download(UpdateManagerModel model)
        {
            // A download is expected to succeed in every test that calls this helper, so the error
            // of the completion is asserted to be null.
            Assert.Null(Await<DownloadUpdatesCompletedEventArgs>(h => model.DownloadUpdatesCompleted += h, () => model.DownloadUpdatesAsync(model.GetAvailableUpdates())).Error);
        }

        private static InstallUpdatesCompletedEventArgs Install(UpdateManagerModel model)
        {
            // Installs all available updates, with null as the second argument.
            return Await<InstallUpdatesCompletedEventArgs>(h => model.InstallUpdatesCompleted += h, () => model.InstallUpdatesAsync(model.GetAvailableUpdates(), null));
        }

        [Fact]
        public void ChecksDownloadsAndInstallsTheServedUpdates()
        {
            // A unique package name, so the check finds only the update served by this test.
            string name = "fed" + Guid.NewGuid().ToString("N");
            Serve(name, Package(name));
            ApplicationSettings settings = ConfigurationManager.GetSettings(mApp.Id);
            settings.AutoUpdateSetting = AutomaticUpdateSetting.AskUserToCheck;
            var model = new UpdateManagerModel(mApp.Id);

            var check = Check(model);
            Assert.Null(check.Error);
            // The served update is new and has not been downloaded, so it is reported as available
            // and as needing a download.
            Assert.True(check.UpdatesAvailable);
            Assert.True(check.DownloadRequired);
            UpdatePackage update = Assert.Single(model.GetAvailableUpdates());
            Assert.Equal(name, update.InternalName);
            // The served update is reported as critical, and before downloading it is ready to
            // download.
            Assert.Equal(UpdateImportance.Critical, update.Importance);
            Assert.Equal(DeliveryPackageDownloadPhase.ReadyToDownload, update.DownloadPhase);

            var progress = new List<int>();
            model.DownloadUpdatesProgressChanged += (s, e) => progress.Add(e.ProgressPercentage);
            Download(model);
            // At least one progress report must reach 100 percent.
            Assert.Contains(100, progress);
            Assert.Equal(DeliveryPackageDownloadPhase.DownloadCompleted, model.GetAvailableUpdates()[0].DownloadPhase);

            var installProgress = new List<int>();
            model.InstallUpdatesProgressChanged += (s, e) => installProgress.Add(e.ProgressPercentage);
            var install = Install(model);
            Assert.Null(install.Error);
            Assert.False(install.Cancelled);
            Assert.Contains(100, installProgress);
            // The installer wrote the product name and version into the file, which shows the
            // served package was installed.
            Assert.Equal(name + " 19.1.2\n", File.ReadAllText(InstalledFile(name)));

            // the installed update is in the history, is currently installed and is no longer offered
            ReadOnlyCollection<UpdateActivity> history = model.GetUpdateHistory(null, null, null);
            // Two activities: one successful download and one successful install.
            Assert.Equal(2, history.Count);
            Assert.True(history.OfType<DownloadUpdateActivity>().Single().IsSuccessful);
            Assert.True(history.OfType<InstallUpdateActivity>().Single().IsSuccessful);
            Assert.Equal(name, Assert.Single(model.GetCurrentlyInstalledUpdates(false)).UpdatePackage.InternalName);
            // An installed update is no longer offered.
            Assert.Empty(model.GetAvailableUpdates());

            // with the user's consent, the next check uploads the activities to the metrics server, on a thread of its own
            settings.PermitDiagnosticDataUpload = true;
            // The next check with upload permission starts the metrics upload, which runs on its
            // own thread, so the events are polled for below.
            Assert.Null(Check(model).Error);
            var sent = new HashSet<Type>();
            // Polls every 100 ms for at most 100 rounds, about 10 seconds, and stops as soon as
            // both event types have been seen.
            for (int i = 0; i < 100 && sent.Count < 2; i++)
            {
                Thread.Sleep(100);
                string events = Path.Combine(mServer.Root, "events");
                // Metrics arrive as XML files in the server's events folder, named after the
                // application's "T" channel.
                foreach (string file in Directory.Exists(events) ? Directory.GetFiles(events, mApp.Channel("T") + "-*.xml") : new string[0])
                {
                    sent.UnionWith(((Events)XmlSerializer.FromXml(new Events(), File.ReadAllText(file))).ApplicationEvents.Select(e => e.GetType()));
                }
            }
            // Exactly the two success events, one for the download and one for the install, and no
            // other type.
            Assert.Equal(new HashSet<Type> { typeof(InstallPackageSuccessEvent), typeof(DownloadPackageSuccessEvent) }, sent);
        }

        [Fact]
        public void APausedInstallWaitsUntilItIsResumed()
        {
            string name = "pause" + Guid.NewGuid().ToString("N");
            Serve(name, Package(name));
            var model = new UpdateManagerModel(mApp.Id);
            Check(model);
            Download(model);

            var install = Await<InstallUpdatesCompletedEventArgs>(h => model.InstallUpdatesCompleted += h, () =>
            {
                // Pausing before the install starts makes the install wait instead of running.
                model.PauseInstallAsync();
                model.InstallUpdatesAsync(model.GetAvailableUpdates(), null);
                // Two seconds while paused without the file showing up shows that the pause holds;
                // ResumeInstallAsync then lets the install finish and complete the Await.
                Thread.Sleep(2000);
                Assert.False(File.Exists(InstalledFile(name)));
                model.ResumeInstallAsync();
            });

            Assert.Null(install.Error);
            Assert.True(File.Exists(InstalledFile(name)));
        }

        [Fact]
        public void AnUpdateThatTheInstallerRefusesIsARecordedFailure()
        {
            string name = "bad" + Guid.NewGuid().ToString("N");
            // 20000 zero bytes are served as the installer; the installer refuses them.
            Serve(name, new byte[20000]);
            var model = new UpdateManagerModel(mApp.Id);
            Check(model);
            Download(model);

            // the served file is no installer package: the installer stand-in refuses it, and the history tells so
            Assert.IsType<MsiException>(Assert.IsType<UpdatePackageErrorSummaryException>(Install(model).Error).InnerException);
            InstallUpdateActivity failed = model.GetUpdateHistory(null, null, null).OfType<InstallUpdateActivity>().Single();
            // The history keeps the failed install, nothing counts as installed, and the update is
            // still offered.
            Assert.True(failed.IsFailure);
            Assert.Equal(name, failed.UpdatePackage.InternalName);
            Assert.Empty(model.GetCurrentlyInstalledUpdates(false));
            Assert.Single(model.GetAvailableUpdates());
        }

        [Fact]
        public void ACanceledDownloadStopsBeforeTheEnd()
        {
            // A 30,000,000-byte file gives the download time to report progress before it can
            // finish.
            Serve("big" + Guid.NewGuid().ToString("N"), new byte[30000000]);
            var model = new UpdateManagerModel(mApp.Id);
            Assert.Null(Check(model).Error);
            // Cancels at the first progress report, so the download stops partway.
            model.DownloadUpdatesProgressChanged += (s, e) => model.CancelAsync();

            var download = Await<DownloadUpdatesCompletedEventArgs>(h => model.DownloadUpdatesCompleted += h, () => model.DownloadUpdatesAsync(model.GetAvailableUpdates()));

            Assert.True(download.Cancelled);
            // A cancelled download does not leave the update marked as completely downloaded.
            Assert.NotEqual(DeliveryPackageDownloadPhase.DownloadCompleted, model.GetAvailableUpdates()[0].DownloadPhase);
        }

        [Fact]
        public void AHiddenUpdateComesBackWithUnhideAll()
        {
            Serve("hide" + Guid.NewGuid().ToString("N"), new byte[100]);
            var model = new UpdateManagerModel(mApp.Id);
            Assert.Null(Check(model).Error);

            // Hiding takes the update out of the available list, and UnhideAllUpdates brings it
            // back.
            model.GetAvailableUpdates()[0].Hide();
            Assert.Empty(model.GetAvailableUpdates());
            model.UnhideAllUpdates();
            Assert.Single(model.GetAvailableUpdates());
        }

        [Fact]
        public void TheHelpTopicIsAPageWithTheApplicationsName()
        {
            // The help topic is a local file, and its page contains the display name from the
            // registered descriptor, "Tax 2019".
            Uri topic = new UpdateManagerModel(mApp.Id).GetHelpTopic("Index");

            Assert.Contains("Updates for Tax 2019", File.ReadAllText(topic.LocalPath));
            // A topic that does not exist returns null instead of throwing.
            Assert.Null(new UpdateManagerModel(mApp.Id).GetHelpTopic("Missing"));
        }
    }
}
