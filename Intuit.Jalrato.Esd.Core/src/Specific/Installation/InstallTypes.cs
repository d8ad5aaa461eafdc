using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    public enum InstallLoggingMode
    {
        None,
        Verbose
    }

    /// <summary>
    /// The restart an installation needs. The API converts it to its RestartType by name, so the
    /// RestartType names come first: a required restart is a computer restart, files in use need
    /// their applications restarted.
    /// </summary>
    public enum RestartTypeInternal
    {
        None = 0,
        Unspecified = None,
        ComputerRestart = 1,
        Required = ComputerRestart,
        ApplicationRestart = 2,
        FilesInUse = ApplicationRestart
    }

    /// <summary>
    /// Installs content: raises progress and files-in-use events while Install runs, and can be
    /// paused, resumed and canceled from another thread.
    /// </summary>
    public interface IInstallProvider
    {
        event EventHandler<InstallProgressChangedEventArgs> ProgressChanged;
        event EventHandler<FilesInUseDetectedEventArgs> FilesInUseDetected;

        /// <summary>
        /// Logs the installations that follow to logFile; None turns logging off.
        /// </summary>
        void EnableInstallLogging(InstallLoggingMode mode, string logFile);

        /// <summary>
        /// True when the content was installed; false with userCanceled when it was canceled.
        /// </summary>
        bool Install(IntPtr ownerWindow, out bool userCanceled);

        void CancelAsync();
        void PauseAsync();
        void ResumeAsync();
    }

    /// <summary>
    /// Progress of a Windows Installer run: done of total ticks.
    /// </summary>
    public class MsiProgressChangedEventArgs : InstallProgressChangedEventArgs
    {
        private readonly long mDone;
        private readonly long mTotal;

        public MsiProgressChangedEventArgs(long done, long total)
        {
            mDone = done;
            mTotal = total;
        }

        protected override int CalculateForwardPercentage()
        {
            return mTotal <= 0 ? 0 : (int) Math.Min(100, mDone * 100 / mTotal);
        }
    }

    /// <summary>
    /// An installed product, by its product code.
    /// </summary>
    public class MsiProductInfo
    {
        public MsiProductInfo(Guid productCode)
        {
            ProductCode = productCode.ToString("B").ToUpperInvariant();
        }

        public string ProductCode { get; private set; }
    }

    /// <summary>
    /// Products that are serviced together.
    /// </summary>
    public class MsiProductGroupInfo
    {
        public MsiProductGroupInfo(params MsiProductInfo[] products)
        {
            Products = new ReadOnlyCollection<MsiProductInfo>(new List<MsiProductInfo>(products));
        }

        public ReadOnlyCollection<MsiProductInfo> Products { get; private set; }
    }
}
