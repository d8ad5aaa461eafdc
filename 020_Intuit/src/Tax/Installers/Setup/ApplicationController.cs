using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Tax.Installers.Setup.Common;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Runs the installer: loads config.xml, makes the checks, shows the screens that config.xml
    /// chains, installs its packages through Windows Installer on a worker thread and, once they
    /// are in, writes the registry entries and INI files and keeps a copy of the configuration.
    /// </summary>
    public class ApplicationController : IInstallController
    {
        private const string InstanceMutexName = "Intuit.Tax.Installers.Setup.TurboTax2018";

        private readonly InstallRuntimeDataSource m_data;
        private readonly ApplicationMode m_mode;
        private InstallerUIController m_ui;
        private Mutex m_instance;
        private Thread m_worker;
        private MsiInstallProvider m_provider;
        private volatile bool m_cancel;
        private volatile bool m_installing;
        private int m_itemsInstalled;
        private bool m_finished;
        private bool m_exited;

        public ApplicationController()
        {
            m_data = new InstallRuntimeDataSource(ApplicationUtils.getConfigFilePath("config.xml"));
            List<MsiPackageVariable> packages = m_data.getVariablesOfType<MsiPackageVariable>();
            m_data.setInstallVariableForKey("MSIPACKAGECOUNT", new RuntimeVariable("MSIPACKAGECOUNT", packages.Count));
            ApplicationUtils.ProductClass = Convert.ToString(((RuntimeVariable)m_data.getInstallVariableForKey<RuntimeVariable>("PRODUCTCLASS")).Value);
            m_mode = checkIfAllMSIsInstalled() && packages.Count > 0 ? ApplicationMode.Uninstall : ApplicationMode.Install;

            if (!OSInfo.IsSupportedOs())
            {
                InstallerUIController.ShowRuntimeErrorMessageBoxAndExit(this, "TurboTax 2018 needs " + OSInfo.Minimum_Supported_OS_Name + " or later.", "Unsupported operating system");
                return;
            }
            if (!InstallRuntimeDataSource.InstallInventoryValidated)
            {
                InstallerUIController.ShowInvalidSetupErrorMessage(this);
                return;
            }
            if (!InstallRuntimeDataSource.MSIChecksumValidationSucceeded)
            {
                InstallerUIController.ShowInvalidMSIErrorMessage(this);
                return;
            }
            bool onlyInstance;
            m_instance = new Mutex(true, InstanceMutexName, out onlyInstance);
            while (!onlyInstance)
            {
                m_instance.Dispose();
                m_instance = null;
                if (!InstallerUIController.ShowMultipleInstanceDetectionDialog(this))
                {
                    return;
                }
                m_instance = new Mutex(true, InstanceMutexName, out onlyInstance);
            }

            m_ui = new InstallerUIController(this);
            m_ui.runUI();
        }

        #region IInstallerDataDictionary

        public bool isInstallVariableDefined(string key)
        {
            return m_data.isInstallVariableDefined(key);
        }

        public InstallVariable getInstallVariableForKey<T>(string key) where T : InstallVariable
        {
            return m_data.getInstallVariableForKey<T>(key);
        }

        public void setInstallVariableForKey(string key, InstallVariable var)
        {
            m_data.setInstallVariableForKey(key, var);
        }

        public List<T> getVariablesOfType<T>() where T : InstallVariable
        {
            return m_data.getVariablesOfType<T>();
        }

        #endregion

        public ApplicationMode getMode()
        {
            return m_mode;
        }

        public string getAlternateScreenFromOwner(string original)
        {
            return original;
        }

        /// <summary>
        /// True once the user confirmed the exit (or the install is done), and no install runs.
        /// </summary>
        public bool isOkToQuitApplication()
        {
            return !m_installing && m_ui != null && m_ui.ForceClose;
        }

        public int itemsInstalled()
        {
            return m_itemsInstalled;
        }

        public bool checkIfAllMSIsInstalled()
        {
            return m_data.getVariablesOfType<MsiPackageVariable>().All(package => MsiHelper.IsProductInstalled(package.MsiProductCode));
        }

        /// <summary>
        /// Installs the packages, in their install order, on a worker thread. Each package counts
        /// 100 on the progress bar; the last 100 are reported once all are in.
        /// </summary>
        public void startInstallProcess()
        {
            m_cancel = false;
            m_installing = true;
            m_worker = new Thread(installPackages) { IsBackground = true, Name = "Install" };
            m_worker.Start();
        }

        public void startUninstallProcess()
        {
            ApplicationUtils.WriteLiteLog("Uninstall is not part of this installer's flows yet");
        }

        public void cancelInstallProcess()
        {
            m_cancel = true;
            MsiInstallProvider provider = m_provider;
            if (provider != null)
            {
                provider.CancelAsync();
            }
        }

        private void installPackages()
        {
            List<MsiPackageVariable> packages = m_data.getVariablesOfType<MsiPackageVariable>().OrderBy(package => package.InstallOrder).ToList();
            string properties = msiProperties();
            bool verbose = ApplicationUtils.isVerboseLoggingMode(m_data.getInstallVariableForKey<MsiInstallVariable>("MSILOGLEVEL") as MsiInstallVariable);
            try
            {
                foreach (MsiPackageVariable package in packages)
                {
                    int installed = m_itemsInstalled;
                    string path = package.MsiPackagePath.Replace('\\', Path.DirectorySeparatorChar);
                    var product = new MsiInfo(Path.GetFileName(path), package.MsiProductCode, package.MsiVersion, File.Exists(path) ? new FileInfo(path).Length : 0, null);
                    product.InstallCommandLineArgs = (properties + " " + package.CommandLineArgs).Trim();
                    product.ReinstallCommandLineArgs = product.InstallCommandLineArgs + " REINSTALL=ALL REINSTALLMODE=vomus";
                    m_provider = new MsiInstallProvider(Path.GetDirectoryName(path)) { Product = product };
                    m_provider.EnableInstallLogging(verbose ? InstallLoggingMode.Verbose : InstallLoggingMode.None,
                        Path.Combine(ApplicationUtils.getLogFilesParentFolder(), package.Name + ".log"));
                    m_provider.ProgressChanged += (sender, e) => reportProgress(installed * 100 + Math.Min(e.ProgressPercentage, 99), e.Description);
                    m_provider.FilesInUseDetected += (sender, e) => m_ui.installFilesInUseDetected(sender, e);
                    bool canceled;
                    m_provider.Install(IntPtr.Zero, out canceled);
                    if (canceled || m_cancel)
                    {
                        m_installing = false;
                        ApplicationUtils.WriteLiteLog("Install canceled at " + package.Name);
                        return;
                    }
                    m_itemsInstalled++;
                    Trace.WriteLine("Installed " + package.Name);
                }
                m_installing = false;
                reportProgress(100 * packages.Count, "Installed");
            }
            catch (MsiException e)
            {
                m_installing = false;
                ApplicationUtils.WriteLiteLog("Install failed: " + e);
                InstallationError error = InstallationErrorsController.ControllerInstance.GetErrorObjectForCode(e.ErrorCode);
                m_ui.ParentWindow.Invoke((MethodInvoker)(() => m_ui.displayRollbackScreen(error)));
            }
        }

        /// <summary>
        /// The MSI properties of config.xml (and the folders set for this machine), as Windows
        /// Installer takes them on its command line.
        /// </summary>
        private string msiProperties()
        {
            m_data.normalizeVariableValuesOfType<MsiInstallVariable>();
            return string.Join(" ", m_data.getVariablesOfType<MsiInstallVariable>()
                .Select(property => string.Format("{0}=\"{1}\"", property.Name, Convert.ToString(property.Value).Replace("\"", "\"\""))));
        }

        private void reportProgress(int progress, string description)
        {
            m_ui.installProgressChanged(this, new MsiProgressChangedEventArgs(progress, 100)
            {
                ProgressPercentage = progress,
                Description = description
            });
        }

        /// <summary>
        /// The packages are in: writes the registry entries and INI files of config.xml, keeps the
        /// configuration for maintenance and goes on to the screen after the progress.
        /// </summary>
        public void installProcessFinished(object sender, EventArgs args)
        {
            if (m_finished || m_mode != ApplicationMode.Install)
            {
                return;
            }
            m_finished = true;
            try
            {
                m_data.writeRegistryEntries();
                m_data.saveIniEntries();
                string installDir = Convert.ToString(m_data.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value);
                Directory.CreateDirectory(installDir);
                Directory.CreateDirectory(Path.GetDirectoryName(ApplicationUtils.getCachedConfigFilePath()));
                m_data.saveConfigurationXmlFile(Path.Combine(installDir, "config.xml"));
            }
            catch (InstallerException e)
            {
                m_ui.displayRuntimeErrorMessageAndExit(e.Message + (e.InnerException == null ? string.Empty : ": " + e.InnerException.Message), "Installer");
                return;
            }
            if (ApplicationUtils.isCommandLineMode())
            {
                m_ui.exitUI(true);
                return;
            }
            InstallerScreenVariable progress = m_data.getInstallVariableForKey<InstallerScreenVariable>("MsiInstallProgress") as InstallerScreenVariable;
            m_ui.displayInstallerScreen(null, progress != null ? progress.NextScreenName : "SuccessScreen", false);
        }

        /// <summary>
        /// Ends the run (once): starts the installer again in retry mode when the user chose Try
        /// Again, lets another copy start, and ends the message loop.
        /// </summary>
        public void ExitApplication()
        {
            if (m_exited)
            {
                return;
            }
            m_exited = true;
            cancelInstallProcess();
            if (m_instance != null)
            {
                m_instance.ReleaseMutex();
                m_instance.Dispose();
                m_instance = null;
            }
            if (m_ui != null && m_ui.RestartBootstrapper())
            {
                ApplicationEventMediator.EventMediator.Publish(ApplicationEventMediator.LaunchedWithReinstallRetryMode, this, EventArgs.Empty);
                string arguments = string.Join(" ", new[] { "/r" }.Concat(ApplicationUtils.CommandLine.Where(arg => arg != "/r")).Select(arg => "\"" + arg + "\""));
                ApplicationUtils.launchExecutable(System.Reflection.Assembly.GetEntryAssembly().Location, arguments, false, false, false);
            }
            Application.Exit();
        }
    }
}
