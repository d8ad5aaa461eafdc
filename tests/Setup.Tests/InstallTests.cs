/*
 * Runs the setup application end to end under xUnit. One test drives a quiet retry install and
 * checks the installed packages, files, ini settings, registry values, cached configuration and
 * update-client registration, then removes them. Another clicks through the wizard from a WinForms
 * timer to check the cancel confirmation. A third loads two configuration files and reads the
 * static validation flags each load sets. The install-running tests point MSISTUB_DB at a new
 * temporary file so product state starts empty, and they set the static
 * ApplicationUtils.CommandLine before constructing ApplicationController.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Tax.Installers.Setup;
using Microsoft.Win32;
using Xunit;

namespace Setup.Tests
{
    public class InstallTests
    {
        /// <summary>
        /// Product and Forms are the codes MsiHelper is queried with, and AppId is the key used
        /// with RegistrationManager and ConfigurationManager.
        /// </summary>
        private const string Product = "{6A0B8C52-7F3E-4B8D-9E61-0C2F5A7D3B10}";
        private const string Forms = "{1D4E7A90-3B2C-4F5E-8A61-9C0B2D3E4F51}";
        private const string AppId = "{B7E2C1D4-5A69-4F83-9D0E-2C4B6A8F1E37}";

        [Fact]
        public void InstallPutsTheSamplePackagesInAndWritesTheRegistryIniFilesAndConfiguration()
        {
            // The msi.dll stand-in keeps its products in this file.
            Environment.SetEnvironmentVariable("MSISTUB_DB", Path.Combine(Path.GetTempPath(), "Setup.Tests." + Guid.NewGuid() + ".db"));
            // The new, empty product file means nothing is installed yet, so the later checks can
            // only pass because of this run.
            Assert.False(MsiHelper.IsProductInstalled(Product));

            // Retry mode goes straight to the install's progress; command-line mode closes once done.
            ApplicationUtils.CommandLine = new[] { "/r", "/q" };
            // The constructor returns only after the whole run ends, which the assertions that
            // follow rely on.
            new ApplicationController();

            // Read before the try block so the cleanup in finally has the folder to delete.
            string installDir = MsiHelper.GetProductInstallLocation(Product);
            try
            {
                Assert.Equal("2018.1.0", MsiHelper.GetProductVersion(Product));
                // The forms package must land in the same folder as the main product.
                Assert.Equal(installDir, MsiHelper.GetProductInstallLocation(Forms));
                Assert.Equal(Path.Combine(ApplicationUtils.getProgramFilesPath(), "Intuit", "Sample Tax 2018"), installDir);
                Assert.Equal("Sample Tax 2018 2018.1.0\n", File.ReadAllText(Path.Combine(installDir, "bin", "SampleTax.exe")));
                Assert.True(File.Exists(Path.Combine(installDir, "forms", "federal.dat")));

                string ini = File.ReadAllText(Path.Combine(installDir, "bin", "SampleTax.ini"));
                // The ini file is written with CRLF line endings, so the expected section text
                // includes them.
                Assert.Contains("[Updates]\r\nConnectionPref=0\r\n", ini);
                Assert.Contains("[Install]\r\nInstallDir=" + ApplicationUtils.getProgramFilesPath() + "\\Intuit\\Sample Tax 2018\r\n", ini);

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intuit\SampleTax\TY18PER"))
                {
                    Assert.Equal("2018.1.0", key.GetValue("Version"));
                    Assert.Equal(ApplicationUtils.getProgramFilesPath() + "\\Intuit\\Sample Tax 2018", key.GetValue("InstallDir"));
                }
                Assert.Contains("SampleTax.msi", File.ReadAllText(ApplicationUtils.getCachedConfigFilePath()));

                // Registered with the update client, which installs updates itself (the default choice).
                Assert.False(RegistrationManager.IsRegistrationRequired(AppId));
                Assert.Equal(AutomaticUpdateSetting.AutoInstall, ConfigurationManager.GetSettings(AppId).AutoUpdateSetting);
            }
            finally
            {
                // Cleanup undoes each side effect checked above. Passing false to DeleteSubKeyTree
                // keeps it from throwing when the key is absent.
                RegistrationManager.Unregister(AppId);
                Directory.Delete(installDir, true);
                File.Delete(ApplicationUtils.getCachedConfigFilePath());
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Intuit\SampleTax\TY18PER", false);
            }
        }
    

        [Fact]
        public void CancelAsksBeforeTheInstallerExitsAndNoGoesBack()
        {
            Environment.SetEnvironmentVariable("MSISTUB_DB", Path.Combine(Path.GetTempPath(), "Setup.Tests." + Guid.NewGuid() + ".db"));
            ApplicationUtils.CommandLine = new string[0];
            var screens = new List<string>();
            // Consumed in order. Cancel on the welcome screen opens the exit screen, No returns,
            // Cancel opens it again, and Yes exits so the constructor returns.
            string[] clicks = { "Cancel", "No", "Cancel", "Yes" };
            // A WinForms timer ticks on the UI thread inside the message loop the controller runs.
            // The 300 ms interval gives each screen time to appear before it is read.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                InstallerScreen screen = Application.OpenForms.OfType<InstallerParentForm>().SelectMany(Controls).OfType<InstallerScreen>().FirstOrDefault();
                // The count limit stops clicking after the fourth press, so later ticks do nothing
                // while the application closes.
                if (screen != null && screens.Count < clicks.Length)
                {
                    screens.Add(screen.ScreenName);
                    // Buttons are matched by Tag against the click for the screen just recorded.
                    // For example, the second tick records ExitScreen and presses No.
                    Controls(screen).OfType<BitmapButton>().First(button => (string)button.Tag == clicks[screens.Count - 1]).PerformClick();
                }
            };
            timer.Start();
            new ApplicationController();
            timer.Dispose();

            Assert.Equal(new[] { "WelcomeScreen", "ExitScreen", "WelcomeScreen", "ExitScreen" }, screens);
            // Choosing Yes on the exit screen leaves nothing installed.
            Assert.False(MsiHelper.IsProductInstalled(Product));
        }

        [Fact]
        public void ConfigurationChecksFindMissingAndCorruptPackages()
        {
            // The shipped config.xml must pass both checks. The flags are static, so each
            // construction overwrites the previous values.
            new InstallRuntimeDataSource(ApplicationUtils.getConfigFilePath("config.xml"));
            Assert.True(InstallRuntimeDataSource.InstallInventoryValidated);
            Assert.True(InstallRuntimeDataSource.MSIChecksumValidationSucceeded);

            string config = Path.Combine(Path.GetTempPath(), "Setup.Tests." + Guid.NewGuid() + ".xml");
            // SampleTax.msi carries a checksum the test expects not to match, and Gone.msi is a
            // package the inventory check expects to be absent, so both flags turn false.
            File.WriteAllText(config, "<ProductConfiguration name=\"Deluxe\" ProductClass=\"PER\"><MSISequence>" +
                "<MSIPackage name=\"SampleTax.msi\" layoutLocation=\"Packages\" installorder=\"1\" Checksum=\"0123456789abcdef0123456789abcdef\" />" +
                "<MSIPackage name=\"Gone.msi\" layoutLocation=\"Packages\" installorder=\"2\" />" +
                "</MSISequence></ProductConfiguration>");
            try
            {
                new InstallRuntimeDataSource(config);
                Assert.False(InstallRuntimeDataSource.InstallInventoryValidated);
                Assert.False(InstallRuntimeDataSource.MSIChecksumValidationSucceeded);
            }
            finally
            {
                File.Delete(config);
            }
        }

        /// <summary>
        /// Walks the tree depth first, yielding each child followed by all of its descendants. It
        /// is lazy, so each timer tick sees the controls as they are at that moment.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Controls(child)));
        }
    }
}
