/*
 * Drives the installer's flows in-process: Drive starts an ApplicationController and polls the
 * open forms with a WinForms timer. At each new screen or dialog, Drive clicks the button that the
 * test's callback names and records the screens the installer traces. Each test starts with its
 * own MSISTUB_DB path and MSISTUB_FAIL reset to "0". Dispose restores config.xml and deletes the
 * install folder, the cached configuration and two registry trees, so the tests can run one after
 * another on the same machine. SendReport instead runs Setup.exe under mono on its own Xvfb
 * display and presses keys with xdotool until a FeedbackServer stores a report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Tax.Installers.Setup;
using Microsoft.Win32;
using Xunit;

// The installer's runs share this machine's program folder, registry and cached configuration.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Setup.Tests
{
    /// <summary>
    /// The installer's flows, driven through its screens: at each new screen the test names the
    /// button to click ("Close" closes the window), or does something itself.
    /// </summary>
    public class FlowTests : IDisposable
    {
        /// <summary>
        /// Product codes checked through MsiHelper: the main product, the forms package and the
        /// state module.
        /// </summary>
        private const string Product = "{6A0B8C52-7F3E-4B8D-9E61-0C2F5A7D3B10}";
        private const string Forms = "{1D4E7A90-3B2C-4F5E-8A61-9C0B2D3E4F51}";
        private const string California = "{3C5F9B21-8E4D-4A7C-B0F2-6D1E9A3C5B72}";
        /// <summary>
        /// Used with ConfigurationManager and RegistrationManager for the update-setting checks.
        /// </summary>
        private const string AppId = "{B7E2C1D4-5A69-4F83-9D0E-2C4B6A8F1E37}";
        /// <summary>
        /// The live config.xml path is resolved once for the class; Use and the ADDFEATURE test
        /// overwrite this file.
        /// </summary>
        private static readonly string Config = ApplicationUtils.getConfigFilePath("config.xml");
        /// <summary>
        /// xUnit makes a new instance for each test, so this snapshot holds the config text from
        /// before that test, and Dispose writes it back.
        /// </summary>
        private readonly string mConfig = File.ReadAllText(Config);

        public FlowTests()
        {
            // A fresh database file name under the temp folder for every test, so nothing recorded
            // under MSISTUB_DB carries over from an earlier test.
            Environment.SetEnvironmentVariable("MSISTUB_DB", Path.Combine(Path.GetTempPath(), "Setup.Tests." + Guid.NewGuid() + ".db"));
            // "0" is the default; AFailedInstallOffersToTryAgain sets "1603" to make the install
            // fail with that code.
            Environment.SetEnvironmentVariable("MSISTUB_FAIL", "0");
            // Static flag, so it is reset here before each test.
            ProblemReporter.ErrorHandled = false;
        }

        public void Dispose()
        {
            File.WriteAllText(Config, mConfig);
            string installDir = Path.Combine(ApplicationUtils.getProgramFilesPath(), "Intuit", "Sample Tax 2018");
            if (Directory.Exists(installDir))
            {
                Directory.Delete(installDir, true);
            }
            File.Delete(ApplicationUtils.getCachedConfigFilePath());
            // With false as the second argument, DeleteSubKeyTree does not throw when the key is
            // already absent.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Intuit\SampleTax\TY18PER", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Intuit\TY18\PERSTATES", false);
        }

        [Fact]
        public void RepairPutsBackWhatIsMissing()
        {
            string exe = Install();
            // The program file is removed after a good install, so the repair flow has something
            // to put back.
            File.Delete(exe);

            Assert.Equal(new[] { "UninstallRepairScreen", "RepairProgressScreen", "RepairCompleteScreen" },
                Drive(new string[0], screen => screen.ScreenName == "UninstallRepairScreen" ? "Repair" : screen.ScreenName == "RepairCompleteScreen" ? "Done" : null));
            // The restored file must hold the product's text again, not just exist.
            Assert.Equal("Sample Tax 2018 2018.1.0\n", File.ReadAllText(exe));
        }

        [Fact]
        public void RepairOfAProductWithAPackageGoneUninstallsAndReinstalls()
        {
            string exe = Install();
            // A provider for the forms package whose reinstall arguments are REMOVE=ALL, so
            // calling Install on it removes the package; the next assertion confirms that.
            var forms = new MsiInstallProvider(Path.Combine(ApplicationUtils.getExecutableParentDirectory(), "Packages"))
            {
                Product = new MsiInfo("FederalForms.msi", Forms, "2018.1.0", 0, null) { ReinstallCommandLineArgs = "REMOVE=ALL" }
            };
            bool canceled;
            forms.Install(IntPtr.Zero, out canceled);
            Assert.False(MsiHelper.IsProductInstalled(Forms));

            Assert.Equal(new[] { "UninstallRepairScreen", "RepairProgressScreen", "RepairCompleteScreen" },
                Drive(new[] { "/m" }, screen => screen.ScreenName == "UninstallRepairScreen" ? "Repair" : screen.ScreenName == "RepairCompleteScreen" ? "Done" : null));
            Assert.True(MsiHelper.IsProductInstalled(Forms));
            Assert.True(File.Exists(exe));
        }

        [Fact]
        public void UninstallRemovesThePackagesRegistryEntriesAndKeptConfiguration()
        {
            string exe = Install();

            // An uninstall is traced through the rollback screen before the completion screen.
            Assert.Equal(new[] { "UninstallRepairScreen", "MsiInstallRollbackScreen", "UninstallCompleteScreen" },
                Drive(new string[0], screen => screen.ScreenName == "UninstallRepairScreen" ? "Uninstall" : screen.ScreenName == "UninstallCompleteScreen" ? "Done" : null));
            Assert.False(MsiHelper.IsProductInstalled(Product));
            Assert.False(MsiHelper.IsProductInstalled(Forms));
            Assert.False(File.Exists(exe));
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intuit\SampleTax\TY18PER"));
            Assert.False(File.Exists(ApplicationUtils.getCachedConfigFilePath()));
        }

        [Fact]
        public void StateModuleInstallsTheStateAndRecordsIt()
        {
            // Replaces config.xml with the state-module sample; Dispose restores the original.
            Use("StateModules.xml");
            Assert.Equal(new[] { "WelcomeScreen", "StateConfirmScreen", "StateInstallProgressScreen", "StateSuccessScreen" },
                Drive(new string[0], screen => screen.ScreenName == "StateSuccessScreen" ? "Close" : "Next"));
            Assert.True(MsiHelper.IsProductInstalled(California));
            using (RegistryKey states = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intuit\TY18\PERSTATES"))
            {
                // The state is recorded under its abbreviation, with the installed version as the
                // value.
                Assert.Equal("2018.1.0", states.GetValue("CA"));
            }
        }

        [Fact]
        public void TheStateModuleWaitsWhileTheProductRuns()
        {
            // Copies /bin/sleep to a temp file named SampleTax and runs it for 60 seconds, so a
            // process of that name is running while the state module starts.
            string program = Path.Combine(Path.GetTempPath(), "SampleTax");
            File.Copy("/bin/sleep", program, true);
            Process running = Process.Start(program, "60");
            try
            {
                Use("StateModules.xml");
                string title = null;
                Assert.Equal(new[] { "WelcomeScreen", "TTAppDetectedScreen", "ExitScreen" }, Drive(new string[0], screen =>
                {
                    if (screen.ScreenName == "WelcomeScreen")
                    {
                        return "Next";
                    }
                    // The ??= pattern reads the running-product label only on the first screen
                    // after Welcome; later calls keep the same title.
                    title = title ?? Controls(screen).OfType<Label>().First(label => label.Text.EndsWith("is Running")).Text;
                    return Exit(screen);
                }));
                // The detection message must name the product without "Business".
                Assert.DoesNotContain("Business", title);
                Assert.False(MsiHelper.IsProductInstalled(California));
            }
            finally
            {
                // The finally block kills the sleep process even when an assertion fails, so it
                // does not outlive the test.
                running.Kill();
                running.WaitForExit();
            }
        }

        [Fact]
        public void UpdateBringsTheInstalledProductToTheNewVersion()
        {
            Install();
            Use("Update.xml");
            string location = null;
            Assert.Equal(new[] { "WelcomeScreen", "SuperPatchProgressScreen", "SuperPatchSuccessScreen" }, Drive(new string[0], screen =>
            {
                if (screen.ScreenName == "SuperPatchSuccessScreen")
                {
                    // getApplicationInstallLocation is non-public, so reflection reads it from the
                    // success screen for comparison with what MsiHelper reports.
                    location = (string)screen.GetType().GetMethod("getApplicationInstallLocation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, null);
                    return "Close";
                }
                return "Next";
            }));
            // Both the product and its forms package must end at the update's version.
            Assert.Equal("2018.2.0", MsiHelper.GetProductVersion(Product));
            Assert.Equal("2018.2.0", MsiHelper.GetProductVersion(Forms));
            Assert.Equal(MsiHelper.GetProductInstallLocation(Product), location);
        }

        [Fact]
        public void AFailedInstallOffersToTryAgain()
        {
            Environment.SetEnvironmentVariable("MSISTUB_FAIL", "1603");
            string[] labels = null;
            // With /r and a failing stub, the flow goes from progress to the rollback screen and
            // ends on the cancel-finish screen; Finish copies the rollback screen's texts when
            // that last screen appears.
            Assert.Equal(new[] { "MsiInstallProgress", "InstallErrorRollbackScreen", "InstallCancelFinishScreen" },
                Drive(new[] { "/r" }, screen => Finish(screen, ref labels)));
            Assert.Contains("Oops!  We need to try the install again.", labels);
            Assert.Contains("&Try Again", labels);
            // The error code text is followed directly by "(", so the check matches the code and
            // not just a prefix of it.
            Assert.Contains(labels, text => text.StartsWith("Error Code: 1603("));
            Assert.False(MsiHelper.IsProductInstalled(Product));
        }

        /// <summary>
        /// The program itself (a report tells the program's version): the report of a failed
        /// install, with the bootstrapper's error code after the installer's, reaches the server
        /// with the install's logs attached.
        /// </summary>
        [Fact]
        public void AFailedInstallSendsAProblemReportWithTheBootstrappersCodeAndLogs()
        {
            string logs = ApplicationUtils.getLogFilesParentFolder();
            // Empties the log folder first, so the folder holds exactly the logs written by this
            // run.
            Directory.Delete(logs, true);
            string report = SendReport(new[] { "/r", "/e:2" }, "1603");
            // The stub's 1603 is followed by the 2 from /e:2 with nothing between them, giving
            // 16032.
            Assert.Contains("ErrorCode: 16032\n", report);
            Assert.Contains("ErrorMessage: " + InstallationErrorsController.ControllerInstance.GetErrorObjectForCode(1603).ErrorDescription, report);
            string[] written = Directory.GetFiles(logs).Select(Path.GetFileName).OrderBy(name => name).ToArray();
            Assert.Equal(new[] { "SampleTax.msi.log", "Setup.log" }, written);
            // Backslashes are turned into slashes so that paths compare the same whatever
            // separator the report uses.
            Assert.All(written, name => Assert.Contains(logs + "/" + name + "\n", report.Replace('\\', '/')));
        }

        [Fact]
        public void AltASendsTheUsersOwnReport()
        {
            // Title patterns and keys in pairs: Alt+A in the window whose title ends in "
            // Installer", then Return in the window whose title ends in " - Error"; no failure is
            // set.
            string report = SendReport(new string[0], null, ".* Installer", "alt+a", ".* - Error", "Return");
            Assert.Contains("ErrorMessage: User initiated problem report.\n", report);
            Assert.Contains("ErrorCode: 0\n", report);
        }

        /// <summary>
        /// Runs Setup.exe, pressing (by xdotool, in turn, every two seconds) the keys given after each
        /// window's title, until the feedback server has a report: its text.
        /// </summary>
        private static string SendReport(string[] commandLine, string failure, params string[] keys)
        {
            // A unique reports folder for each call; the first report stored there is expected as
            // report-1.txt.
            string reports = Path.Combine(Path.GetTempPath(), "Setup.Tests.reports." + Guid.NewGuid());
            string report = Path.Combine(reports, "report-1.txt");
            // Setup.exe runs under mono from the executable's folder, with the given switches
            // joined by spaces.
            var start = new ProcessStartInfo("mono", "Setup.exe " + string.Join(" ", commandLine)) { UseShellExecute = false, WorkingDirectory = ApplicationUtils.getExecutableParentDirectory() };
            start.EnvironmentVariables["MSISTUB_FAIL"] = failure;
            // A display of its own, where its windows are the only ones.
            string display = ":" + new Random().Next(400, 900);
            // Random.Next's upper bound is exclusive, so the display number is from 400 to 899.
            start.EnvironmentVariables["DISPLAY"] = display;
            // The using blocks dispose the server and both processes when the method returns,
            // after the finally block has killed them.
            using (Process screen = Process.Start("Xvfb", display + " -screen 0 1024x768x24"))
            using (var server = new FeedbackServer.FeedbackServer(reports, "http://127.0.0.1:8733/"))
            using (Process setup = Process.Start(start))
            {
                server.Start();
                try
                {
                    // At most 150 waits of 200 ms, about 30 seconds, ending early once the report
                    // file exists.
                    for (int i = 0; i < 150 && !File.Exists(report); i++)
                    {
                        Thread.Sleep(200);
                        // Picks which title/key pair to use; it changes every 10 waits and cycles
                        // through the pairs. With 4 keys (2 pairs): i=9 gives 9/10%2*2=0 (keys 0
                        // and 1), i=19 gives 1%2*2=2 (keys 2 and 3), and i=29 gives 0 again. With
                        // no keys, Max(1,0)=1 makes step 0.
                        int step = i / 10 % Math.Max(1, keys.Length / 2) * 2;
                        // A key is pressed only on every tenth wait, about every 2 seconds. An
                        // empty keys array fails step < keys.Length, so nothing is sent.
                        if (i % 10 == 9 && step < keys.Length)
                        {
                            // The title is wrapped in ^ and $ so the xdotool name pattern must
                            // match the whole title; --sync waits until the window has focus
                            // before the key is sent.
                            var xdotool = new ProcessStartInfo("xdotool", "search --onlyvisible --name \"^" + keys[step] + "$\" windowfocus --sync key " + keys[step + 1]) { UseShellExecute = false };
                            xdotool.EnvironmentVariables["DISPLAY"] = display;
                            Process.Start(xdotool).WaitForExit();
                        }
                    }
                    // A further 200 ms wait after the file appears, before its text is read.
                    Thread.Sleep(200);
                    return File.ReadAllText(report);
                }
                finally
                {
                    // Both processes are killed even after a report arrives, because Setup.exe may
                    // still be open.
                    setup.Kill();
                    screen.Kill();
                }
            }
        }

        [Fact]
        public void WithAddFeatureZeroNextLeadsToTheLicense()
        {
            // Inserts a RuntimeVariables block just before the closing ProductConfiguration tag,
            // setting ADDFEATURE to 0.
            File.WriteAllText(Config, mConfig.Replace("</ProductConfiguration>", "<RuntimeVariables><RuntimeVariable name=\"ADDFEATURE\" value=\"0\" /></RuntimeVariables></ProductConfiguration>"));
            Assert.Equal(new[] { "WelcomeScreen", "LicenseAgreement", "ExitScreen" }, Drive(new string[0], screen => screen.ScreenName == "WelcomeScreen" ? "Next" : Exit(screen)));
        }

        [Fact]
        public void APriorityCodeThatIsNotListedIsRefused()
        {
            // owner is the one captured on the last screen, so the PriorityCode variable is read
            // after the code was entered.
            IInstallerScreenOwner owner = null;
            Size? size = null;
            Assert.Equal(new[] { "WelcomeScreen", "LicenseAgreement", "PriorityCodeScreen", "UpdateOptionsScreen", "ExitScreen" }, Drive(new string[0], screen =>
            {
                switch (screen.ScreenName)
                {
                    case "LicenseAgreement":
                        return "Agree";
                    case "PriorityCodeScreen":
                        // The screen fills the form's content area, so its box is not cut off.
                        size = screen.Parent.Size - screen.Size;
                        // Single throws if the screen has no text box or more than one.
                        Controls(screen).OfType<TextBox>().Single().Text = "1234567890";
                        return "Next";
                    case "UpdateOptionsScreen":
                    case "ExitScreen":
                        // Both cases store the owner; ExitScreen comes last, so its owner is the
                        // one kept.
                        owner = screen.Owner;
                        return Exit(screen);
                }
                return "Next";
            }));
            // The entered code is not kept as the PriorityCode value; it stays empty.
            Assert.Equal("", owner.getInstallVariableForKey<RegistryVariable>("PriorityCode").Value);
            Assert.Equal(Size.Empty, size);
        }

        /// <summary>
        /// The update option chosen with the keyboard (xdotool): the list opens (Alt+Down), Down
        /// picks the next option and Enter closes the list on it; Enter again is Next, and the
        /// product is registered with that choice.
        /// </summary>
        [Fact]
        public void AnUpdateOptionChosenWithTheKeyboardIsTheOneInstalled()
        {
            // Nullable, so it stays null and Assert.True fails if the timer check never runs.
            bool? stayed = null;
            try
            {
                Assert.Equal(new[] { "WelcomeScreen", "LicenseAgreement", "PriorityCodeScreen", "UpdateOptionsScreen", "MsiInstallProgress" }, Drive(new string[0], screen =>
                {
                    switch (screen.ScreenName)
                    {
                        case "LicenseAgreement":
                            return "Agree";
                        case "UpdateOptionsScreen":
                            ComboBox list = Controls(screen).OfType<ComboBox>().Single();
                            Form window = screen.FindForm();
                            // The combo box needs focus before the keys are sent; Press then
                            // focuses the form by its title.
                            list.Focus();
                            Press(window, "alt+Down Down Return");
                            // The keys wait for the message loop (DoEvents would take them
                            // without the form's dialog keys).
                            var check = new System.Windows.Forms.Timer { Interval = 1500 };
                            check.Tick += (sender, e) =>
                            {
                                check.Dispose();
                                // Enter must close the list without leaving the screen, and Down
                                // must have moved the selection to index 1.
                                stayed = screen.Parent != null && !list.DroppedDown && list.SelectedIndex == 1;
                                Press(window, "Return");
                            };
                            check.Start();
                            // Returning null means Drive clicks nothing here, because the keys
                            // drive this screen.
                            return null;
                        case "MsiInstallProgress":
                            // On the progress screen, Launch presses Enter once the install has
                            // finished.
                            Launch(screen);
                            return null;
                    }
                    return "Next";
                }));
                Assert.True(stayed);
                // The option picked with the keyboard is the one stored for the application's
                // update setting.
                Assert.Equal(AutomaticUpdateSetting.AutoCheck, ConfigurationManager.GetSettings(AppId).AutoUpdateSetting);
            }
            finally
            {
                // UpdateType is static and the registration lives outside the paths Dispose
                // cleans, so both are reset here.
                ApplicationUtils.UpdateType = ApplicationUtils.UPDATE_TYPE.Automatic;
                RegistrationManager.Unregister(AppId);
            }
        }

        /// <summary>
        /// An install ends on the progress screen, with its "... Is Installed" text and the Launch
        /// button; Enter (xdotool) starts the installed program and ends the installer.
        /// </summary>
        [Fact]
        public void AnInstallEndsOnTheProgressScreenWhereEnterLaunchesTheProgram()
        {
            // A unique marker file whose existence shows that the installed program ran.
            string started = Path.Combine(Path.GetTempPath(), "Setup.Tests.started." + Guid.NewGuid());
            List<string> texts = null;
            Assert.Equal(new[] { "MsiInstallProgress" }, Drive(new[] { "/r" }, screen =>
            {
                // Launch returns its list right away and fills it later from the timer; it is read
                // only after Drive returns.
                texts = Launch(screen, () =>
                {
                    // The installed program: a script that tells it was started.
                    string exe = Path.Combine(MsiHelper.GetProductInstallLocation(Product), "bin", "SampleTax.exe");
                    // The file at the program's path is copied first and then its text is replaced
                    // with the script.
                    File.Copy("/bin/sh", exe, true);
                    File.WriteAllText(exe, "#!/bin/sh\ntouch '" + started + "'\n");
                });
                return null;
            }));
            Assert.Contains(texts, text => text.EndsWith(" 2018 Is Installed"));
            Assert.Contains(texts, text => text.StartsWith("&Launch "));
            // Waits up to 25 times 200 ms, about 5 seconds, for the launched script to create the
            // marker.
            for (int i = 0; i < 25 && !File.Exists(started); i++)
            {
                Thread.Sleep(200);
            }
            Assert.True(File.Exists(started));
            File.Delete(started);
        }

        [Fact]
        public void ASecondCopyAsksAndEndsWhenTheUserCancels()
        {
            var dialogs = new List<string>();
            // Takes the installer's single-instance mutex with initiallyOwned true, so the
            // installer sees another copy running and shows only a dialog.
            using (var other = new Mutex(true, "Intuit.Tax.Installers.Setup.SampleTax2018"))
            {
                // No screen is ever traced, because the installer ends after the dialog's Cancel.
                Assert.Empty(Drive(new string[0], screen => "Close", dialog =>
                {
                    dialogs.Add(dialog.Text);
                    return "Cancel";
                }));
                // Released on the thread that owns it, before the using block disposes it.
                other.ReleaseMutex();
            }
            Assert.EndsWith(" 2018 Installer", Assert.Single(dialogs));
            Assert.DoesNotContain("Business", dialogs[0]);
        }

        /// <summary>
        /// Presses the keys (xdotool's names, in turn) in the window.
        /// </summary>
        private static void Press(Form window, string keys)
        {
            // --delay 300 puts 300 ms between keys. WaitForExit blocks the calling thread until
            // xdotool finishes, and the form handles the keys afterwards through its message loop.
            Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"^" + window.Text + "$\" windowfocus --sync key --delay 300 " + keys) { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>
        /// Once the install on the progress screen is done (a button shows): the texts the window
        /// shows; then, after ready, Enter.
        /// </summary>
        private static List<string> Launch(InstallerScreen screen, Action ready = null)
        {
            // Polls every 300 ms until any button on the screen is visible, which is taken as the
            // end of the install. Then it stops polling, collects the visible texts of the whole
            // form, runs ready, and presses Enter.
            var texts = new List<string>();
            var check = new System.Windows.Forms.Timer { Interval = 300 };
            check.Tick += (sender, e) =>
            {
                if (Controls(screen).OfType<Button>().Any(button => button.Visible))
                {
                    check.Dispose();
                    texts.AddRange(Controls(screen.FindForm()).Where(control => control.Visible).Select(control => control.Text));
                    ready?.Invoke();
                    Press(screen.FindForm(), "Return");
                }
            };
            check.Start();
            return texts;
        }

        /// <summary>
        /// Installs the sample in command-line mode; the path of its program.
        /// </summary>
        private static string Install()
        {
            // Clicks nothing, so the flow runs only as the switches drive it.
            Drive(new[] { "/r", "/q" }, screen => null);
            Assert.True(MsiHelper.IsProductInstalled(Product));
            return Path.Combine(MsiHelper.GetProductInstallLocation(Product), "bin", "SampleTax.exe");
        }

        /// <summary>
        /// Once the install is rolled back: the texts of the error's screen, and close.
        /// </summary>
        private static string Finish(InstallerScreen screen, ref string[] labels)
        {
            if (screen.ScreenName != "InstallCancelFinishScreen")
            {
                return null;
            }
            // The rollback screen is looked up through the controller, because by now the finish
            // screen is the one showing.
            var error = (Control)((InstallerUIController)screen.Owner).getScreenForName("InstallErrorRollbackScreen");
            labels = Controls(error).Select(control => control.Text).ToArray();
            return "Close";
        }

        /// <summary>
        /// Cancel, and on the exit screen Yes.
        /// </summary>
        private static string Exit(InstallerScreen screen)
        {
            // On any screen other than ExitScreen, Cancel is clicked; that leads to ExitScreen,
            // where Yes ends the run.
            return screen.ScreenName == "ExitScreen" ? "Yes" : "Cancel";
        }

        private static void Use(string sample)
        {
            File.Copy(ApplicationUtils.getConfigFilePath(sample), Config, true);
        }

        /// <summary>
        /// Runs the installer with the command line: at each new screen act names the button to
        /// click, at each other window (a dialog) dialog does; the screens shown (as the installer
        /// traces them), in order.
        /// </summary>
        private static List<string> Drive(string[] commandLine, Func<InstallerScreen, string> act, Func<Form, string> dialog = null)
        {
            // The command line is static, so each call sets it before the controller reads it.
            ApplicationUtils.CommandLine = commandLine;
            // The returned list comes from the installer's trace, while screens only records which
            // screen the act callback last handled.
            var shown = new ScreenListener();
            Trace.Listeners.Add(shown);
            var screens = new List<string>();
            // Each dialog is answered once, even if it stays open across later ticks.
            var handled = new HashSet<Form>();
            DateTime deadline = DateTime.Now.AddSeconds(60);
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                // After 60 seconds every open form is disposed and the application exits, so a
                // stuck flow ends instead of blocking.
                if (DateTime.Now > deadline)
                {
                    Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Dispose());
                    Application.Exit();
                }
                // The first visible form that is not an installer parent form and has not been
                // handled yet. When dialog is null, such forms are ignored and the tick goes on to
                // the screens.
                Form other = Application.OpenForms.Cast<Form>().FirstOrDefault(form => !(form is InstallerParentForm) && form.Visible && !handled.Contains(form));
                if (other != null && dialog != null)
                {
                    handled.Add(other);
                    Click(other, dialog(other));
                    return;
                }
                InstallerScreen screen = Application.OpenForms.OfType<InstallerParentForm>().SelectMany(Controls).OfType<InstallerScreen>().FirstOrDefault();
                // act is called only when the screen's name differs from the last one acted on, so
                // each screen gets one call however many ticks it stays up.
                if (screen != null && (screens.Count == 0 || screens.Last() != screen.ScreenName))
                {
                    screens.Add(screen.ScreenName);
                    Click(screen, act(screen));
                }
            };
            timer.Start();
            // The timer ticks only while a message loop runs, so the screens are acted on during
            // this constructor; Drive reads the results only after it returns.
            new ApplicationController();
            timer.Dispose();
            Application.DoEvents(); // windows closed after the last message loop go
            Trace.Listeners.Remove(shown);
            return shown.Screens;
        }

        /// <summary>
        /// Collects the names from trace lines that start with the screen prefix and skips a name
        /// equal to the one just before it; Write output is ignored.
        /// </summary>
        private class ScreenListener : TraceListener
        {
            public readonly List<string> Screens = new List<string>();

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                const string Shown = "Current Installer Screen is ";
                if (message.StartsWith(Shown) && (Screens.Count == 0 || Screens.Last() != message.Substring(Shown.Length)))
                {
                    Screens.Add(message.Substring(Shown.Length));
                }
            }
        }

        private static void Click(Control window, string button)
        {
            var screen = window as InstallerScreen;
            // "Close" on an installer screen goes through the owner's close handler; on any other
            // window it closes the form; null clicks nothing.
            if (button == "Close" && screen != null)
            {
                // As the window's close button does, once the installer is done.
                screen.Owner.formCloseButton_Clicked(screen.FindForm(), new FormClosingEventArgs(CloseReason.UserClosing, false));
            }
            else if (button == "Close")
            {
                window.FindForm().Close();
            }
            else if (button != null)
            {
                // Matches a button by Tag first or by Text; First throws when no button matches,
                // which makes the test fail.
                Controls(window).OfType<Button>().First(control => (string)control.Tag == button || control.Text == button).PerformClick();
            }
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            // Returns every descendant in depth-first order, each child before its own children,
            // without the parent itself.
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Controls(child)));
        }
    }
}
