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
        private const string InstanceMutexName = "Intuit.Tax.Installers.Setup.SampleTax2018";

        private readonly InstallRuntimeDataSource m_data;
        private readonly ApplicationMode m_mode;
        private InstallerUIController m_ui;
        private Mutex m_instance;
        private Thread m_uiThread;
        private SynchronizationContext m_uiContext;
        private Thread m_worker;
        private MsiInstallProvider m_provider;
        private volatile bool m_cancel;
        private volatile bool m_installing;
        private volatile bool m_succeeded;
        private volatile bool m_removed;
        private int m_itemsInstalled;
        private int m_offset;
        private bool m_finished;
        private bool m_exited;

        public ApplicationController()
        {
            m_data = new InstallRuntimeDataSource(ApplicationUtils.getConfigFilePath("config.xml"));
            List<MsiPackageVariable> packages = m_data.getVariablesOfType<MsiPackageVariable>();
            m_data.setInstallVariableForKey("MSIPACKAGECOUNT", new RuntimeVariable("MSIPACKAGECOUNT", packages.Count));
            ApplicationUtils.ProductClass = Convert.ToString(((RuntimeVariable)m_data.getInstallVariableForKey<RuntimeVariable>("PRODUCTCLASS")).Value);
            // Maintenance when asked for (/m) or when these packages, at their versions, are in; an
            // update brings newer versions of installed packages.
            m_mode = !ApplicationUtils.isInstallMode() || (packages.Count > 0 && packages.All(package => MsiHelper.IsProductInstalled(package.MsiProductCode)
                && MsiHelper.GetProductVersion(package.MsiProductCode) == package.MsiVersion)) ? ApplicationMode.Uninstall : ApplicationMode.Install;

            if (!OSInfo.IsSupportedOs())
            {
                InstallerUIController.ShowRuntimeErrorMessageBoxAndExit(this, "The product needs " + OSInfo.Minimum_Supported_OS_Name + " or later.", "Unsupported operating system");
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
            m_uiThread = Thread.CurrentThread;
            m_uiContext = SynchronizationContext.Current;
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
        /// Installs the packages, in their install order, on a worker thread (once a removal that
        /// runs has ended: a repair by reinstalling). Each package counts 100 on the progress bar,
        /// whose end is reported once all are in.
        /// </summary>
        public void startInstallProcess()
        {
            m_cancel = false;
            m_installing = true;
            // After a removal (repair by reinstalling) the bar goes on from where it ended.
            m_offset = m_worker != null && m_worker.Name == "Uninstall" && m_worker.IsAlive ? 100 * m_data.getVariablesOfType<MsiPackageVariable>().Count : 0;
            m_worker = chain(m_worker, () => runPackages(false), "Install");
            m_worker.Start();
        }

        /// <summary>
        /// Removes the installed packages, last first, on a worker thread: the uninstall, and the
        /// rollback of a canceled or failed install (once that install has stopped).
        /// </summary>
        public void startUninstallProcess()
        {
            cancelInstallProcess();
            m_installing = true;
            m_worker = chain(m_worker, () => runPackages(true), "Uninstall");
            m_worker.Start();
        }

        private static Thread chain(Thread previous, ThreadStart work, string name)
        {
            return new Thread(() =>
            {
                if (previous != null)
                {
                    previous.Join();
                }
                work();
            }) { IsBackground = true, Name = name };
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

        private void runPackages(bool remove)
        {
            List<MsiPackageVariable> all = m_data.getVariablesOfType<MsiPackageVariable>().OrderBy(package => package.InstallOrder).ToList();
            List<MsiPackageVariable> packages = remove ? all.Where(package => MsiHelper.IsProductInstalled(package.MsiProductCode)).Reverse().ToList() : all;
            string properties = remove ? "REMOVE=ALL" : msiProperties();
            int offset = remove ? 0 : m_offset;
            bool verbose = ApplicationUtils.isVerboseLoggingMode(m_data.getInstallVariableForKey<MsiInstallVariable>("MSILOGLEVEL") as MsiInstallVariable);
            try
            {
                foreach (MsiPackageVariable package in packages)
                {
                    int done = packages.IndexOf(package);
                    string path = package.MsiPackagePath.Replace('\\', Path.DirectorySeparatorChar);
                    var product = new MsiInfo(Path.GetFileName(path), package.MsiProductCode, package.MsiVersion, File.Exists(path) ? new FileInfo(path).Length : 0, null);
                    product.InstallCommandLineArgs = remove ? properties : (properties + " " + package.CommandLineArgs).Trim();
                    product.ReinstallCommandLineArgs = remove ? properties : product.InstallCommandLineArgs + " REINSTALL=ALL REINSTALLMODE=vomus";
                    m_provider = new MsiInstallProvider(Path.GetDirectoryName(path)) { Product = product };
                    m_provider.EnableInstallLogging(verbose ? InstallLoggingMode.Verbose : InstallLoggingMode.None,
                        Path.Combine(ApplicationUtils.getLogFilesParentFolder(), package.Name + ".log"));
                    m_provider.ProgressChanged += (sender, e) => reportProgress(offset + done * 100 + Math.Min(e.ProgressPercentage, 99), e.Description);
                    m_provider.FilesInUseDetected += (sender, e) => m_ui.installFilesInUseDetected(sender, e);
                    bool canceled;
                    m_provider.Install(IntPtr.Zero, out canceled);
                    if (!remove && (canceled || m_cancel))
                    {
                        m_installing = false;
                        ApplicationUtils.WriteLiteLog("Install canceled at " + package.Name);
                        return;
                    }
                    m_itemsInstalled += remove ? -1 : 1;
                    Trace.WriteLine((remove ? "Removed " : "Installed ") + package.Name);
                }
                m_installing = false;
                if (m_worker == Thread.CurrentThread)
                {
                    m_succeeded = !remove;
                    m_removed = remove;
                }
                reportProgress(offset + 100 * all.Count, remove ? "Removed" : "Installed");
            }
            catch (MsiException e)
            {
                m_installing = false;
                ApplicationUtils.WriteLiteLog("Install failed: " + e);
                InstallationError error = InstallationErrorsController.ControllerInstance.GetErrorObjectForCode(e.ErrorCode);
                m_ui.ParentWindow.BeginInvoke((MethodInvoker)(() => m_ui.displayRollbackScreen(error)));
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
        /// configuration for maintenance and registers the product with the update service; the
        /// progress screen then shows its end (the state module and update screens go on by
        /// themselves). After an uninstall the registry entries and the kept configuration go.
        /// </summary>
        public void installProcessFinished(object sender, EventArgs args)
        {
            if (m_finished || !(m_succeeded || m_removed))
            {
                return;
            }
            m_finished = true;
            if (m_removed && m_mode == ApplicationMode.Uninstall)
            {
                m_data.deleteRegistryEntries();
                File.Delete(ApplicationUtils.getCachedConfigFilePath());
            }
            if (m_removed || m_mode != ApplicationMode.Install)
            {
                return;
            }
            try
            {
                m_data.writeRegistryEntries();
                m_data.saveIniEntries();
                string installDir = Convert.ToString(m_data.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value);
                Directory.CreateDirectory(installDir);
                Directory.CreateDirectory(Path.GetDirectoryName(ApplicationUtils.getCachedConfigFilePath()));
                if (addFeature() != "1")
                {
                    // The kept configuration is the product's (a state module's is not kept).
                    m_data.saveConfigurationXmlFile(Path.Combine(installDir, "config.xml"));
                }
            }
            catch (InstallerException e)
            {
                m_ui.displayRuntimeErrorMessageAndExit(e.Message + (e.InnerException == null ? string.Empty : ": " + e.InnerException.Message), "Installer");
                return;
            }
            try
            {
                new Delivery.eDelivery(this).RegisterTurboTaxComponents();
            }
            catch (Intuit.Jalrato.Esd.WinClient.Api.BaseException e)
            {
                ApplicationUtils.WriteLiteLog("Registration with the update service failed: " + e);
            }
            if (ApplicationUtils.isCommandLineMode())
            {
                m_ui.exitUI(true);
            }
        }

        /// <summary>
        /// The flow config.xml sets: "0" (or none) install, "1" state modules, "2" update.
        /// </summary>
        private string addFeature()
        {
            RuntimeVariable addFeature = m_data.getInstallVariableForKey<RuntimeVariable>("ADDFEATURE") as RuntimeVariable;
            return addFeature == null ? "0" : Convert.ToString(addFeature.Value);
        }

        /// <summary>
        /// Ends the run (once): starts the installer again in retry mode when the user chose Try
        /// Again, lets another copy start, and ends the message loop.
        /// </summary>
        public void ExitApplication()
        {
            // The instance mutex and the message loop belong to the installer's thread; under Mono
            // the form's Invoke can run a worker's call (the end of a command-line install) in place.
            if (m_uiContext != null && Thread.CurrentThread != m_uiThread)
            {
                m_uiContext.Send(state => ExitApplication(), null);
                return;
            }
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
