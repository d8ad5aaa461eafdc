/*
 * Installs through Windows Installer via MsiInterop. Install hides the installer's own UI and
 * registers OnInstallerMessage as the external handler. It then runs either the one product
 * package with its patches or the patch list grouped by target product, retrying while another
 * installation holds the service, and restores the previous UI settings at the end. Windows
 * Installer delivers its messages to that handler, which blocks while paused, answers cancel once
 * it is requested, and turns progress and files-in-use messages into events. PauseAsync,
 * ResumeAsync and CancelAsync reach the run only through the shared mRunning event and mCancel
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    /// <summary>
    /// Installs a product package (.msi, with its patches) or a set of patches (.msp) from the
    /// files folder through Windows Installer, with its UI handled here: progress, files in use,
    /// pause and cancel.
    /// </summary>
    public class MsiInstallProvider : IInstallProvider
    {
        /// <summary>
        /// Install sees this from Run while another installation is running, and retries every five
        /// seconds until it clears or a cancel is requested.
        /// </summary>
        private const uint ERROR_INSTALL_ALREADY_RUNNING = 1618;
        private const int IDOK = 1;
        private const int IDCANCEL = 2;

        private readonly string mFilesDirectory;
        /// <summary>
        /// Starts signaled so messages pass; PauseAsync resets it, and the handler then waits on it
        /// for each message, which holds Windows Installer until the event is set again.
        /// </summary>
        private readonly ManualResetEvent mRunning = new ManualResetEvent(true);
        /// <summary>
        /// Volatile because CancelAsync sets it on another thread while the handler reads it;
        /// nothing here clears it, so after a cancel this provider refuses every later message.
        /// </summary>
        private volatile bool mCancel;
        /// <summary>
        /// Kept in a field so the delegate handed to the installer stays reachable, and is not
        /// garbage-collected, while it is registered.
        /// </summary>
        private MsiInterop.MsiInstallUIHandler mHandler;
        /// <summary>
        /// Progress ticks counted since the latest reset message; see OnProgressMessage.
        /// </summary>
        private long mProgressTotal;
        private long mProgressDone;
        /// <summary>
        /// Text of the latest action-start message, used as the description of progress events.
        /// </summary>
        private string mAction;

        public MsiInstallProvider(string filesDirectory)
        {
            mFilesDirectory = filesDirectory;
            Patches = new List<MsiPatchMetaInfo>();
        }

        public event EventHandler<InstallProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<FilesInUseDetectedEventArgs> FilesInUseDetected;

        /// <summary>
        /// The product package to install; when null the Patches are applied to their products.
        /// </summary>
        public MsiInfo Product { get; set; }

        public List<MsiPatchMetaInfo> Patches { get; set; }

        /// <summary>
        /// Properties for applying the Patches, e.g. "REINSTALLMODE=omus".
        /// </summary>
        public string InstallCommandLine { get; set; }

        public void EnableInstallLogging(InstallLoggingMode mode, string logFile)
        {
            // Verbose also sends external-UI messages to the log; any other mode passes None,
            // which turns logging off.
            var logMode = mode == InstallLoggingMode.Verbose
                ? MsiInterop.MsiInstallLogMode.ExternalUI | MsiInterop.MsiInstallLogMode.Info | MsiInterop.MsiInstallLogMode.Verbose
                : MsiInterop.MsiInstallLogMode.None;
            MsiInterop.MsiEnableLog(logMode, logFile, MsiInterop.MsiInstallLogAttributes.FlushEachLine);
        }

        public void CancelAsync()
        {
            // The flag is set before the event so that a paused handler, once woken, sees the
            // cancel and answers IDCANCEL.
            mCancel = true;
            mRunning.Set();
        }

        public void PauseAsync()
        {
            // Takes effect at the next installer message, where the handler blocks in WaitOne
            // until ResumeAsync or CancelAsync sets the event.
            mRunning.Reset();
        }

        public void ResumeAsync()
        {
            mRunning.Set();
        }

        public bool Install(IntPtr ownerWindow, out bool userCanceled)
        {
            // Stored before registering so the field keeps the delegate alive for the whole run.
            mHandler = OnInstallerMessage;
            IntPtr window = ownerWindow;
            // Level None suppresses the installer's own dialogs so all feedback comes through the
            // handler; the previous level is kept so finally can restore it.
            var previousLevel = MsiInterop.MsiSetInternalUI(MsiInterop.MsiInstallUILevel.None, ref window);
            // The previous handler is returned here and put back in finally.
            var previousHandler = MsiInterop.MsiSetExternalUI(mHandler, MsiInterop.MsiInstallLogMode.ExternalUI | MsiInterop.MsiInstallLogMode.FilesInUse | MsiInterop.MsiInstallLogMode.RMFilesInUse, IntPtr.Zero);
            uint result;
            try
            {
                do
                {
                    result = Run();
                    if (result == ERROR_INSTALL_ALREADY_RUNNING && !mCancel)
                    {
                        // Another installation holds the installer service: wait for it.
                        OnProgress(new MsiProgressChangedEventArgs(0, 0) { WaitingForInstallerService = true, Description = mAction });
                        // Polls every five seconds; a cancel during the wait ends the loop at the
                        // condition without another Run.
                        Thread.Sleep(5000);
                    }
                } while (result == ERROR_INSTALL_ALREADY_RUNNING && !mCancel);
            }
            finally
            {
                // Runs even when Run throws, so later installer calls in the process do not reach
                // this provider's handler.
                MsiInterop.MsiSetExternalUI(previousHandler, MsiInterop.MsiInstallLogMode.None, IntPtr.Zero);
                MsiInterop.MsiSetInternalUI(previousLevel, ref window);
            }
            // A cancel requested through CancelAsync counts even if the installer finished, and
            // ERROR_INSTALL_USEREXIT counts as well.
            userCanceled = mCancel || result == MsiInterop.ERROR_INSTALL_USEREXIT;
            if (userCanceled)
            {
                return false;
            }
            // Both reboot results count as success; this method does not report which code it got.
            if (result == MsiInterop.ERROR_SUCCESS || result == MsiInterop.ERROR_SUCCESS_REBOOT_REQUIRED || result == MsiInterop.ERROR_SUCCESS_REBOOT_INITIATED)
            {
                return true;
            }
            // Any other code becomes an MsiException naming the product file, or the patch files
            // joined by ';'.
            throw new MsiException(result, "Windows Installer failed to install " + (Product != null ? Product.FileName : string.Join(";", Patches.Select(p => p.FileName))) + ".", true);
        }

        private uint Run()
        {
            if (Product != null)
            {
                // Uses the reinstall arguments when the product code is already installed; if the
                // chosen arguments are null, the concatenation below treats them as empty.
                string commandLine = MsiHelper.IsProductInstalled(Product.ProductCode) ? Product.ReinstallCommandLineArgs : Product.InstallCommandLineArgs;
                if (Product.Patches.Count > 0)
                {
                    // For example, patches a.msp and b.msp in folder dir give
                    // PATCH="dir\a.msp;dir\b.msp".
                    commandLine += " PATCH=\"" + JoinPaths(Product.Patches) + "\"";
                }
                return MsiInterop.MsiInstallProduct(Path.Combine(mFilesDirectory, Product.FileName), commandLine);
            }
            // Without a product, patches are applied one target product at a time, in first-seen
            // order; an empty Patches list returns success without calling the installer.
            foreach (var product in Patches.GroupBy(p => p.ProductCode))
            {
                uint result = MsiInterop.MsiApplyMultiplePatches(JoinPaths(product), product.Key, InstallCommandLine);
                // Reboot-required lets the loop go on and the method then returns plain success;
                // any other code, ERROR_SUCCESS_REBOOT_INITIATED included, stops the loop and is
                // returned.
                if (result != MsiInterop.ERROR_SUCCESS && result != MsiInterop.ERROR_SUCCESS_REBOOT_REQUIRED)
                {
                    return result;
                }
            }
            return MsiInterop.ERROR_SUCCESS;
        }

        private string JoinPaths(IEnumerable<MsiPatchMetaInfo> patches)
        {
            return string.Join(";", patches.Select(p => Path.Combine(mFilesDirectory, p.FileName)));
        }

        /// <summary>
        /// The external UI handler: Windows Installer's messages come in here while it runs.
        /// </summary>
        private int OnInstallerMessage(IntPtr context, uint messageType, string message)
        {
            // Blocks while paused, which holds Windows Installer at this message until ResumeAsync
            // or CancelAsync sets the event.
            mRunning.WaitOne();
            if (mCancel)
            {
                return IDCANCEL;
            }
            switch (MsiInterop.CrackMessageType(messageType))
            {
                case MsiInterop.MsiInstallMessage.ActionStart:
                    mAction = message;
                    return IDOK;
                case MsiInterop.MsiInstallMessage.Progress:
                    OnProgressMessage(message);
                    return IDOK;
                case MsiInterop.MsiInstallMessage.FilesInUse:
                case MsiInterop.MsiInstallMessage.RMFilesInUse:
                    var handler = FilesInUseDetected;
                    if (handler != null)
                    {
                        handler(this, new FilesInUseDetectedEventArgs(FindProcesses(message)));
                    }
                    return IDOK;
                default:
                    // Zero tells Windows Installer the message was not handled, so it falls back
                    // to its default handling.
                    return 0;
            }
        }

        /// <summary>
        /// Progress messages read "1: type 2: ticks ...": type 0 starts over with a new total,
        /// type 2 adds ticks done.
        /// </summary>
        private void OnProgressMessage(string message)
        {
            // Needs field 1 (the type) and field 2 (the ticks, which may be negative); for example
            // "1: 2 2: 150 3: 0" gives type 2 and 150 ticks.
            Match fields = Regex.Match(message ?? string.Empty, @"1:\s*(\d+)\s+2:\s*(-?\d+)");
            if (!fields.Success)
            {
                return;
            }
            long ticks = long.Parse(fields.Groups[2].Value);
            switch (fields.Groups[1].Value)
            {
                case "0":
                    // For example, "1: 0 2: 1000" followed twice by "1: 2 2: 250" gives 500 of
                    // 1000, which MsiProgressChangedEventArgs reports as 50%.
                    mProgressTotal = ticks;
                    mProgressDone = 0;
                    break;
                case "2":
                    mProgressDone += ticks;
                    break;
                default:
                    // Other message types raise no event.
                    return;
            }
            OnProgress(new MsiProgressChangedEventArgs(mProgressDone, mProgressTotal) { Description = mAction, AllowCancelation = true });
        }

        private void OnProgress(InstallProgressChangedEventArgs args)
        {
            // Copied to a local so a handler removed on another thread between the null test and
            // the call cannot cause a call through null.
            var handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// The running processes whose ids the message names.
        /// </summary>
        private static Collection<Process> FindProcesses(string message)
        {
            var processes = new Collection<Process>();
            // Every whole-number token in the message is tried as a process id; GetProcessById
            // throws ArgumentException for ids that are not running, and those are skipped.
            foreach (Match id in Regex.Matches(message ?? string.Empty, @"\b\d+\b"))
            {
                try
                {
                    processes.Add(Process.GetProcessById(int.Parse(id.Value)));
                }
                catch (ArgumentException)
                {
                    // Not a running process.
                }
            }
            return processes;
        }
    }
}
