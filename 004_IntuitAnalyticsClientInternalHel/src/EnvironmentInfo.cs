using System;

namespace Intuit.Analytics.Client.Internal.Helper
{
    /// <summary>
    /// Singleton holding values such as operating system display name, the
    /// the manufacturer and model of the physical computer, etc...
    /// It's a singleton for performance reasons, as the values shouldn't
    /// change throughout the duration of the process.
    /// </summary>
    public class EnvironmentInfo
    {
        /// <summary>
        /// The lazy-initialized, singleton instance.
        /// </summary>
        private static readonly EnvironmentInfo sEnvironmentInfo = new EnvironmentInfo();

        /// <summary>
        /// Each property below queries WMI once and caches the result. There is no lock, so
        /// concurrent first reads may each query WMI.
        /// </summary>
        public static EnvironmentInfo Instance
        {
            get { return EnvironmentInfo.sEnvironmentInfo; }
        }

        private EnvironmentInfo()
        {
        }

        /// <summary>
        /// Gets the Windows operating system version, as
        /// displayed in winver.exe, Help --> About.
        /// </summary>
        public string WindowsDisplayName
        {
            get
            {
                // Any non-null value is final, including the fallback strings, so a failed query
                // is never retried.
                if (this.mWindowsDisplayName != null)
                {
                    return this.mWindowsDisplayName;
                }

                try
                {
                    if (WmiUtilities.DoesWmiClassExist("Win32_OperatingSystem"))
                    {
                        // QueryWmiText may return null when WMI has no instance; the null check
                        // below replaces that with a placeholder.
                        this.mWindowsDisplayName = WmiUtilities.QueryWmiText("Win32_OperatingSystem", "Caption").Trim();
                    }

                    if (string.IsNullOrEmpty(this.mWindowsDisplayName))
                    {
                        this.mWindowsDisplayName = "(Unknown OS Edition)";
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error( exception);
                    // "Unknown" marks an exception, while the parenthesized text marks a missing
                    // or empty WMI value.
                    this.mWindowsDisplayName = "Unknown";
                }

                return this.mWindowsDisplayName;
            }
        }

        private string mWindowsDisplayName;

        /// <summary>
        /// Gets the name of the company/manufacturer of the physical
        /// computer.
        /// </summary>
        public string ComputerVendor
        {
            get
            {
                if (this.mComputerVendor != null)
                {
                    return this.mComputerVendor;
                }

                try
                {
                    if (WmiUtilities.DoesWmiClassExist("Win32_ComputerSystemProduct"))
                    {
                        this.mComputerVendor = WmiUtilities.QueryWmiText("Win32_ComputerSystemProduct", "Vendor");
                    }

                    if (string.IsNullOrEmpty(this.mComputerVendor))
                    {
                        this.mComputerVendor = "(Unknown Computer Vendor)";
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error( exception);
                    this.mComputerVendor = "Unknown";
                }

                return this.mComputerVendor;
            }
        }

        private string mComputerVendor;

        /// <summary>
        /// Gets the user-friendly name of the model of the 
        /// physical computer.
        /// </summary>
        public string ComputerModelName
        {
            get
            {
                if (this.mComputerModelName != null)
                {
                    return this.mComputerModelName;
                }

                try
                {
                    if (WmiUtilities.DoesWmiClassExist("Win32_ComputerSystemProduct"))
                    {
                        this.mComputerModelName = WmiUtilities.QueryWmiText("Win32_ComputerSystemProduct", "Name");
                    }

                    if (string.IsNullOrEmpty(this.mComputerModelName))
                    {
                        this.mComputerModelName = "(Unknown Computer Model Name)";
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error( exception);
                    this.mComputerModelName = "Unknown";
                }

                return this.mComputerModelName;
            }
        }

        private string mComputerModelName;
    }
}
