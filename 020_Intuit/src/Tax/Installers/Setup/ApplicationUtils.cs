using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// The installer's command line, this machine's folders, its log and the checks of running
    /// product programs. Switches are given as /x or -x, with a value as /x:value:
    /// /m maintenance (started from the cached copy, not from the install media), /r retry the
    /// install (straight to its progress), /q command line (no message boxes; the installer closes
    /// once the install is done), /e:code the bootstrapper's error code, /n no "Try Again".
    /// </summary>
    public static class ApplicationUtils
    {
        public enum UPDATE_TYPE
        {
            Automatic,
            AskFirst,
            Manual
        }

        public enum CUSTOMER_TYPE
        {
            NewCustomer,
            ReturningCustomer,
            SkipCustomer
        }

        private const string LAST_TAX_YEAR = "17";
        private static IList<string> sCommandLine;
        private static bool sVerboseLogging;
        private static readonly object sLogLock = new object();

        static ApplicationUtils()
        {
            UpdateType = UPDATE_TYPE.Automatic;
            TtAppRunning = string.Empty;
        }

        /// <summary>
        /// The arguments the installer was started with (those of this process unless set).
        /// </summary>
        public static IList<string> CommandLine
        {
            get { return sCommandLine ?? Environment.GetCommandLineArgs().Skip(1).ToList(); }
            set { sCommandLine = value; }
        }

        /// <summary>
        /// The update choice of UpdateOptionsScreen.
        /// </summary>
        public static UPDATE_TYPE UpdateType { get; set; }

        /// <summary>
        /// PER or BIZ, from config.xml.
        /// </summary>
        public static string ProductClass { get; set; }

        /// <summary>
        /// Set when a Windows Installer run asked for a restart.
        /// </summary>
        public static bool RebootRequired { get; set; }

        /// <summary>
        /// Which of the product's programs the last check found running: PER, BIZ, BOTH or empty.
        /// </summary>
        public static string TtAppRunning { get; private set; }

        #region Command line

        public static bool isSwitchDefined(string name)
        {
            return getSwitchValue(name) != null;
        }

        private static string getSwitchValue(string name)
        {
            foreach (string arg in CommandLine)
            {
                if (arg.Length > 1 && (arg[0] == '/' || arg[0] == '-'))
                {
                    string[] parts = arg.Substring(1).Split(new[] { ':' }, 2);
                    if (string.Equals(parts[0], name, StringComparison.OrdinalIgnoreCase))
                    {
                        return parts.Length > 1 ? parts[1] : string.Empty;
                    }
                }
            }
            return null;
        }

        public static bool isInstallMode()
        {
            return !isSwitchDefined("m");
        }

        public static bool isCommandLineMode()
        {
            return isSwitchDefined("q");
        }

        public static bool retryInstallMode()
        {
            return isSwitchDefined("r");
        }

        public static string getBootStrapperErrorCode()
        {
            return getSwitchValue("e") ?? string.Empty;
        }

        /// <summary>
        /// Maintenance runs from a copy in the temp folder, so that the cached copy can be replaced
        /// or removed: true while this copy runs elsewhere.
        /// </summary>
        public static bool launchFromTempMode()
        {
            return !getExecutableParentDirectory().StartsWith(Path.GetFullPath(Path.GetTempPath()), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the installer's folder, with the given config file, to a temp folder and starts
        /// the copy there with the same command line.
        /// </summary>
        public static void relaunchSelfFromTempForUninstallRepair(string configFile)
        {
            string source = getExecutableParentDirectory();
            string target = Path.Combine(Path.GetTempPath(), "ProductSetup" + Process.GetCurrentProcess().Id);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
            if (!File.Exists(Path.Combine(target, configFile)))
            {
                File.Copy(getCachedConfigFilePath(), Path.Combine(target, configFile));
            }
            launchExecutable(Path.Combine(target, Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().Location)),
                string.Join(" ", CommandLine.Select(arg => "\"" + arg + "\"")), false, false, false);
        }

        #endregion

        #region Paths

        public static string getExecutableParentDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Where config.xml, the Runtime folder and the packages' layout folders are.
        /// </summary>
        public static string getInstallerAssetsDirectory()
        {
            return getExecutableParentDirectory();
        }

        public static string getConfigFilePath(string name)
        {
            return Path.Combine(getInstallerAssetsDirectory(), name);
        }

        public static string getRuntimeItemPath(string name)
        {
            string path = Path.Combine(Path.Combine(getInstallerAssetsDirectory(), "Runtime"), name);
            return File.Exists(path) ? path : null;
        }

        public static string getBootVolume()
        {
            return Path.GetPathRoot(Path.GetFullPath(getSystemFolderPath()));
        }

        public static string getSystemFolderPath()
        {
            return Folder(Environment.SpecialFolder.System, "System");
        }

        public static string GetWindowsDirectory()
        {
            return Folder(Environment.SpecialFolder.Windows, "Windows");
        }

        public static string getProgramFilesPath()
        {
            return Folder(Environment.SpecialFolder.ProgramFiles, "Program Files");
        }

        public static string getCommonProgramFilesPath()
        {
            return Folder(Environment.SpecialFolder.CommonProgramFiles, Path.Combine("Program Files", "Common Files"));
        }

        public static string getCommonApplicationDataPath()
        {
            return Folder(Environment.SpecialFolder.CommonApplicationData, "ProgramData");
        }

        /// <summary>
        /// Where the installed product keeps its copy of config.xml for maintenance.
        /// </summary>
        public static string getCachedConfigFilePath()
        {
            return Path.Combine(Path.Combine(getCommonApplicationDataPath(), @"Intuit\TurboTax\MSI\TY18".Replace('\\', Path.DirectorySeparatorChar)), "config.xml");
        }

        /// <summary>
        /// The install's logs: Logs beside the kept configuration, the folder a problem report
        /// attaches (ProblemReporter.PrepReport).
        /// </summary>
        public static string getLogFilesParentFolder()
        {
            string folder = Path.Combine(Path.GetDirectoryName(getCachedConfigFilePath()), "Logs");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A Windows folder; where the system has none (Mono on Linux answers empty), a folder of
        /// that name under this user's local application data.
        /// </summary>
        private static string Folder(Environment.SpecialFolder folder, string fallback)
        {
            string path = Environment.GetFolderPath(folder);
            return string.IsNullOrEmpty(path)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), fallback)
                : path;
        }

        #endregion

        #region Logging

        /// <summary>
        /// Writes a line to the trace and to the installer's log file.
        /// </summary>
        public static void WriteLiteLog(string message)
        {
            Trace.WriteLine(message);
            try
            {
                lock (sLogLock)
                {
                    File.AppendAllText(Path.Combine(getLogFilesParentFolder(), "Setup.log"), DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // The trace still has the line.
            }
        }

        /// <summary>
        /// Whether Windows Installer logs verbosely: the log level of config.xml has 'v', or the
        /// user turned it on (Alt+L).
        /// </summary>
        public static bool isVerboseLoggingMode(MsiInstallVariable logLevel)
        {
            return sVerboseLogging || (logLevel != null && Convert.ToString(logLevel.Value).Contains("v"));
        }

        public static void toggleVerboseLogging()
        {
            sVerboseLogging = !sVerboseLogging;
            WriteLiteLog("Verbose logging " + (sVerboseLogging ? "on" : "off"));
        }

        #endregion

        #region Running programs and processes

        /// <summary>
        /// Whether any of the product's programs runs (a process named SampleTax..., as the sample
        /// product's program is); TtAppRunning tells which.
        /// </summary>
        public static bool IsATurboTaxRunning()
        {
            bool personal = false, business = false;
            foreach (Process process in Process.GetProcesses())
            {
                string name;
                try
                {
                    name = process.ProcessName;
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                if (name.StartsWith("SampleTax", StringComparison.OrdinalIgnoreCase))
                {
                    if (name.IndexOf("Business", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        business = true;
                    }
                    else
                    {
                        personal = true;
                    }
                }
            }
            TtAppRunning = personal && business ? "BOTH" : personal ? "PER" : business ? "BIZ" : string.Empty;
            return TtAppRunning.Length > 0;
        }

        /// <summary>
        /// Whether the product's program of this installer's product class runs.
        /// </summary>
        public static bool IsAssociatedTurboTaxRunning()
        {
            return IsATurboTaxRunning() && (TtAppRunning == "BOTH" || TtAppRunning == ProductClass);
        }

        /// <summary>
        /// Whether the business edition offers saving returns online. The online store can't be had
        /// here, so it does not.
        /// </summary>
        public static bool IsBizSaveToCloudEnabled()
        {
            return false;
        }

        /// <summary>
        /// Returning when last year's product of this class is installed, skip when one of the three
        /// years before it is, else new.
        /// </summary>
        public static CUSTOMER_TYPE CustomerType()
        {
            string[] skipYears = { "TY16" + ProductClass, "TY15" + ProductClass, "TY14" + ProductClass };
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intuit", false))
                {
                    if (key != null)
                    {
                        string[] subKeys = key.GetSubKeyNames();
                        if (subKeys.Any(name => name.Contains("TY" + LAST_TAX_YEAR + ProductClass)))
                        {
                            return CUSTOMER_TYPE.ReturningCustomer;
                        }
                        if (subKeys.Any(name => skipYears.Any(name.Contains)))
                        {
                            return CUSTOMER_TYPE.SkipCustomer;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLiteLog("Can't open Registry Key : " + e);
            }
            return CUSTOMER_TYPE.NewCustomer;
        }

        /// <summary>
        /// True when the network is there; else tells the user to connect.
        /// </summary>
        public static bool CheckInternetConnection(Control owner)
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                return true;
            }
            if (!isCommandLineMode())
            {
                MessageBox.Show(owner, "Connect to the Internet, then try again.", "No Internet connection");
            }
            WriteLiteLog("No Internet connection");
            return false;
        }

        /// <summary>
        /// Starts a program (or, with useShell, a document or link) and, with wait, waits for it.
        /// </summary>
        public static void launchExecutable(string path, string arguments, bool wait, bool useShell, bool nonElevated)
        {
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(path, arguments ?? string.Empty) { UseShellExecute = useShell }))
                {
                    if (wait && process != null)
                    {
                        process.WaitForExit();
                    }
                }
            }
            catch (Exception e)
            {
                WriteLiteLog(string.Format("Could not start {0}: {1}", path, e));
                throw new InstallerException("Could not start " + path, e);
            }
        }

        /// <summary>
        /// Starts a program as the signed-in user rather than with the installer's rights.
        /// </summary>
        public static void RunProcessNonElevated(string path, string arguments, bool wait)
        {
            CreateProcessNonElevated();
            launchExecutable(path, arguments, wait, false, true);
        }

        /// <summary>
        /// Makes sure programs can be started without the installer's rights. Windows borrows the
        /// desktop shell's rights for that; elsewhere programs start as this process's user, and it
        /// fails only when that user is the superuser without a desktop session.
        /// </summary>
        public static void CreateProcessNonElevated()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix && Environment.UserName == "root" && Environment.GetEnvironmentVariable("DISPLAY") == null)
            {
                throw new InstallerException("No desktop session to start programs in", null);
            }
        }

        /// <summary>
        /// Shows the error-code dialog; "more information" opens the support search for the code.
        /// </summary>
        public static void clickForSolution(int errorCode)
        {
            WriteLiteLog("Installer error " + errorCode);
            if (isCommandLineMode())
            {
                return;
            }
            using (ClickForSolutionErrorMessageBox box = new ClickForSolutionErrorMessageBox())
            {
                if (box.ShowDialog() == DialogResult.OK)
                {
                    string faq = System.Configuration.ConfigurationManager.AppSettings["OnLine.ProblemReporterSupport"];
                    if (!string.IsNullOrEmpty(faq))
                    {
                        launchExecutable(faq + "?errorcode=" + errorCode, null, false, true, true);
                    }
                }
            }
        }

        #endregion
    }
}
