using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// Facts about this computer (for the registration metrics) and a few calls into Windows.
    /// The user32/kernel32 calls are host calls: where those DLLs or entry points are missing
    /// (Mono) the managed fallback below each does what this process alone can.
    /// </summary>
    public static class OSUtilities
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minimumSize, IntPtr maximumSize);

        public static bool IsConnectedToInternet
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }

        /// <summary>
        /// True when the process has no interactive desktop, as in a Windows service.
        /// </summary>
        public static bool IsInWindowsService
        {
            get { return !Environment.UserInteractive; }
        }

        public static string Locale
        {
            get { return CultureInfo.CurrentCulture.Name; }
        }

        public static string OSArchitecture
        {
            get { return Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit"; }
        }

        /// <summary>
        /// The Windows edition, e.g. "Professional"; null where Windows does not say.
        /// </summary>
        public static string OSEdition
        {
            get { return (string) Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "EditionID", null); }
        }

        public static string ProcessorType
        {
            get
            {
                return (string) Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString", null)
                    ?? Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
            }
        }

        public static long PhysicalRamInMB
        {
            get { return (long) (new Microsoft.VisualBasic.Devices.ComputerInfo().TotalPhysicalMemory / (1024 * 1024)); }
        }

        /// <summary>
        /// The size of the disk that holds the client's data.
        /// </summary>
        public static long DiskSpaceInGB
        {
            get
            {
                string root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                return new DriveInfo(root).TotalSize / (1024L * 1024 * 1024);
            }
        }

        /// <summary>
        /// The speed of the fastest network interface that is up, other than loopback.
        /// </summary>
        public static long NetworkSpeedInBytesPerSecond
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.Speed / 8).DefaultIfEmpty(0).Max();
            }
        }

        public static string ScreenResolution
        {
            get
            {
                var bounds = Screen.PrimaryScreen.Bounds;
                return bounds.Width + "x" + bounds.Height;
            }
        }

        /// <summary>
        /// The Windows Experience Index base score (WMI Win32_WinSAT); null where there is none.
        /// </summary>
        public static float? WindowsExperienceIndex
        {
            get
            {
                try
                {
                    using (var searcher = new ManagementObjectSearcher("SELECT WinSPRLevel FROM Win32_WinSAT"))
                    {
                        foreach (ManagementBaseObject result in searcher.Get())
                        {
                            return Convert.ToSingle(result["WinSPRLevel"], CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (Exception ex) when (ex is ManagementException || ex is NotImplementedException || ex is COMException)
                {
                }
                return null;
            }
        }

        /// <summary>
        /// The local name of the Everyone group, e.g. "Jeder" on German Windows.
        /// </summary>
        public static string GetLocalizedEveryoneAccountName()
        {
            return new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)).Value;
        }

        public static void BringWindowToForeground(IntPtr windowHandle)
        {
            try
            {
                SetForegroundWindow(windowHandle);
            }
            catch (TypeLoadException)
            {
                Control control = Control.FromHandle(windowHandle);
                if (control != null)
                {
                    control.FindForm().Activate();
                }
            }
        }

        /// <summary>
        /// Collects garbage and gives the process's unused memory back to Windows.
        /// </summary>
        public static void MinimizeMemoryFootprint()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr) (-1), (IntPtr) (-1));
            }
            catch (TypeLoadException)
            {
            }
        }

        /// <summary>
        /// Restarts Windows at once; force closes applications without asking them.
        /// </summary>
        public static void RestartWindows(bool force)
        {
            Process.Start("shutdown.exe", "/r /t 0" + (force ? " /f" : ""));
        }
    }
}
