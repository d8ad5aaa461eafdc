/*
 * Drives the update program's Windows Forms dialogs inside the test process, against the shared
 * delivery server fixture. Each test registers a new application and a temporary product file
 * named by MSISTUB_DB, and Dispose removes both. A single static STA thread runs all UI work from
 * a queue. ClickThrough uses a pool timer to click each open form's default button and records
 * which forms appeared. RunUpdateWorkflow publishes the dialog data over an IPC remoting channel
 * and runs the update assembly's entry point with that URL, so the test reads the workflow's
 * result from the same object.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Tests;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
using Intuit.Jalrato.Esd.WinClient.Api.Updates;
using Xunit;

namespace Intuit.Jalrato.Esd.WinClient.Application.Update.Tests
{
    [Collection("DeliveryServer")]
    public class UpdateDialogTests : IDisposable
    {
        /// <summary>
        /// The update program is the assembly that holds the UX forms. The elevate test runs its
        /// file path under mono.
        /// </summary>
        private static readonly string UpdateExe = typeof(UX.BaseForm).Assembly.Location;
        private readonly DeliveryServerFixture mServer;
        private readonly string mId = Guid.NewGuid().ToString("B").ToUpperInvariant();
        private readonly string mName = "Tax" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// GetTempFileName creates a new empty file for each test, so every test starts with no
        /// installed products.
        /// </summary>
        private readonly string mProducts = Path.GetTempFileName();

        public UpdateDialogTests(DeliveryServerFixture server)
        {
            mServer = server;
            // the msi.dll stand-in keeps its products here
            Environment.SetEnvironmentVariable("MSISTUB_DB", mProducts);
            RegistrationManager.Register(ApplicationDescriptor.FromXml(
                "<ApplicationDescriptor><ApplicationId>" + mId + "</ApplicationId><Domain>DALVEVIK</Domain><Name>" + mName + "</Name><Version>2019</Version>" +
                "<DisplayName>Tax 2019</DisplayName><ReporterSettings><ProductName>Tax</ProductName><Version>2019</Version>" +
                "<ProblemReporterSettings><Destination>" + server.MessageServer + "problems</Destination></ProblemReporterSettings></ReporterSettings></ApplicationDescriptor>"));
        }

        public void Dispose()
        {
            RegistrationManager.Unregister(mId);
            Directory.Delete(ClientDirectoryUtilities.GetApplicationDataDirectory(mId), true);
            System.IO.File.Delete(mProducts);
        }

        /// <summary>
        /// One UI thread for all the tests, the first to use Windows Forms: Mono's Windows Forms posts
        /// to that thread, as a program's own UI thread is.
        /// </summary>
        private static readonly BlockingCollection<Action> sUiThread = StartUiThread();

        /// <summary>
        /// The thread creates a control before it signals ready, so it becomes the thread Windows
        /// Forms posts to. Waiting on the signal keeps any action from being queued before then. As
        /// a background STA thread it does not keep the process alive, and it runs the queued
        /// actions one at a time.
        /// </summary>
        private static BlockingCollection<Action> StartUiThread()
        {
            var work = new BlockingCollection<Action>();
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                new Control().CreateControl();
                ready.Set();
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return work;
        }

        /// <summary>
        /// Runs the action on the UI thread while a timer clicks the accept button of each form that
        /// shows (but "Restart later" when asked to restart the computer, and "Decline" a license when
        /// told to); returns the forms' types in the order they showed.
        /// </summary>
        private static List<string> ClickThrough(Action show, bool declineLicense = false)
        {
            var shown = new List<string>();
            Exception error = null;
            var done = new ManualResetEvent(false);
            // Holds the forms already clicked, so a form still open on the next tick is not
            // clicked twice.
            var clicked = new HashSet<Form>();
            // A pool timer looks for the forms and clicks on the UI thread.
            var timer = new System.Threading.Timer(state =>
            {
                // OpenForms is copied with ToList because the UI thread may open or close forms
                // while the timer thread walks the list.
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only forms with a handle and an accept button are clicked. BeginInvoke
                    // queues the click on the UI thread, and that thread can run it because
                    // ShowDialog pumps messages there.
                    if (form.IsHandleCreated && form.AcceptButton != null && clicked.Add(form))
                    {
                        form.BeginInvoke(new MethodInvoker(() =>
                        {
                            shown.Add(form.GetType().Name);
                            // The cancel button is used for the restart form and, when
                            // declineLicense is set, for the license form.
                            bool cancel = form is UX.RestartRequiredForm || (declineLicense && form is UX.EulaForm);
                            ((Button) (cancel ? form.CancelButton : form.AcceptButton)).PerformClick();
                        }));
                    }
                }
            }, null, 500, 500);
            // Any exception from the show action is caught and asserted on the test thread, so it
            // fails the test rather than ending the UI thread that later tests need.
            sUiThread.Add(() =>
            {
                try
                {
                    show();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                done.Set();
            });
            // The dialogs get up to two minutes to finish. The timer is then disposed so it does
            // not click forms from a later test.
            Assert.True(done.WaitOne(120000));
            timer.Dispose();
            Assert.Null(error);
            return shown;
        }

        [Fact]
        public void ElevateAnswersWhetherTheUserIsAnAdministrator()
        {
            // Runs the update program with the elevate argument in a separate mono process. Its
            // exit code must be 1 when this user is an administrator and 0 otherwise.
            Process process = Process.Start(new ProcessStartInfo("mono", "\"" + UpdateExe + "\" elevate") { UseShellExecute = false });
            Assert.True(process.WaitForExit(60000));
            bool admin = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            Assert.Equal(admin ? 1 : 0, process.ExitCode);
        }

        [Fact]
        public void TheSetupDialogStoresTheChoiceAndAnswersOverRemoting()
        {
            // A newly registered application has no update choice yet, so setup is required. Once
            // the setup form is accepted, a new UX object no longer needs setup, which shows the
            // choice was stored.
            var manager = new UpdateManagerUX(mId);
            Assert.True(manager.IsSetupRequired);
            DialogResult result = DialogResult.None;

            List<string> shown = ClickThrough(() => result = manager.CreateSetupDialog().ShowDialog(null));

            Assert.Equal(new[] { "SetAutomaticUpdateSettingForm" }, shown);
            Assert.Equal(DialogResult.OK, result);
            Assert.False(new UpdateManagerUX(mId).IsSetupRequired);
        }

        [Fact]
        public void TheUpdateWorkflowDownloadsAndInstallsTheServedUpdate()
        {
            List<string> shown;
            UXUpdateDialogData data = RunUpdateWorkflow(false, out shown);

            Assert.Equal(UpdateDialogStatus.InstallCompleted, data.UpdateDialogResult.Status);
            Assert.Equal(DialogResult.OK, data.DialogResult);
            // Accepting every form goes through availability, license, recent updates and the
            // restart prompt. The product file then starts with the product code and version
            // 19.1.2, so the installer ran.
            Assert.Equal(new[] { "UpdatesAvailableForm", "EulaForm", "RecentUpdatesForm", "RestartRequiredForm" }, shown);
            Assert.StartsWith(ProductCode + "\t19.1.2", System.IO.File.ReadAllText(mProducts));
        }

        [Fact]
        public void ADeclinedLicenseDefersTheUpdate()
        {
            List<string> shown;
            UXUpdateDialogData data = RunUpdateWorkflow(true, out shown);

            Assert.Equal(UpdateDialogStatus.UpdatesAvailableButDeferred, data.UpdateDialogResult.Status);
            // Declining the license ends after the recent updates form, with no restart prompt and
            // nothing installed, and the package is flagged as declined.
            Assert.Equal(new[] { "UpdatesAvailableForm", "EulaForm", "RecentUpdatesForm" }, shown);
            Assert.Empty(System.IO.File.ReadAllText(mProducts));
            Assert.True(new Api.Updates.Advanced.UpdateManagerModel(mId).GetAvailableUpdates().Single().IsEndUserLicenseAgreementDeclined);
        }

        /// <summary>
        /// The same code goes into the package content and the installer data, and the install test
        /// looks for it at the start of the product file.
        /// </summary>
        private const string ProductCode = "{7A1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}";

        /// <summary>
        /// Serves an update and runs 016's update workflow on it in this process, as 015's BaseDialog
        /// does: the dialog data offered over IPC remoting, 016's Main given its address.
        /// </summary>
        private UXUpdateDialogData RunUpdateWorkflow(bool declineLicense, out List<string> shown)
        {
            byte[] msi = Encoding.ASCII.GetBytes("ProductCode=" + ProductCode + "\nProductName=Tax Forms\nProductVersion=19.1.2\n");
            Serve("forms", msi, ProductCode);
            var data = new UXUpdateDialogData { ApplicationId = mId, DisplayName = "Tax 2019", UXSettings = new UXSettingsDescriptor() };
            // The channel uses a random port name so that each run gets its own endpoint. A full
            // type filter lets the formatter handle the dialog data's types.
            var channel = new IpcChannel(new Hashtable { { "name", "" }, { "portName", Guid.NewGuid().ToString() } }, null,
                new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            // Marshal publishes the data object under a generated URI, and the channel turns that
            // URI into the full URL handed to the update program.
            string uri = channel.GetUrlsForUri(RemotingServices.Marshal(data).URI)[0];
            try
            {
                // Runs the update assembly's entry point in this AppDomain with Update, the URL,
                // InProcess and the application ID. It runs inside ClickThrough so its forms get
                // clicked, and the test reads the result from the marshalled object.
                shown = ClickThrough(() => AppDomain.CurrentDomain.ExecuteAssemblyByName(typeof(UX.BaseForm).Assembly.FullName, "Update", uri, "InProcess", mId), declineLicense);
            }
            finally
            {
                // Disconnecting and unregistering in finally releases the object and the channel
                // even when the workflow fails, before the next test registers its own.
                RemotingServices.Disconnect(data);
                ChannelServices.UnregisterChannel(channel);
            }
            return data;
        }

        /// <summary>
        /// Serves an installer update of the application, with a license agreement.
        /// </summary>
        private void Serve(string name, byte[] content, string productCode)
        {
            // Before the package is served, the callback writes the license file into the
            // package's files directory and references it by its bytes. It also sets an English
            // title and summary and sets RequiresComputerRestart to Never.
            mServer.ServeInstallerUpdate(mId, mName, name, content, new MicrosoftInstallerData { ProductCode = productCode, ProductVersion = "19.1.2" }, (package, files) =>
            {
                byte[] eula = Encoding.ASCII.GetBytes("You may use the forms.");
                System.IO.File.WriteAllBytes(Path.Combine(files, "eula.txt"), eula);
                package.DisplayTitle = new[] { new LocalizedText { Locale = "en-US", Text = "Tax forms update" } };
                package.InstallerInfo.Summary = new[] { new LocalizedText { Locale = "en-US", Text = "New forms" } };
                package.InstallerInfo.EndUserLicenseAgreement = new[]
                {
                    new LocalizedEndUserLicenseAgreement
                    {
                        Locale = "en-US",
                        MainFile = "eula.txt",
                        FileContent = new FileContentData { ContentNetworkBaseUri = package.FileContent.ContentNetworkBaseUri, FileReferences = new[] { DeliveryServerFixture.FileReference("eula.txt", eula) } }
                    }
                };
                package.InstallerInfo.RequiresComputerRestart = "Never";
            });
        }
    }
}
