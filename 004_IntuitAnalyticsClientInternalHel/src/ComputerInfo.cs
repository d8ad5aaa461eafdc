/*
 * Gathers facts about the host Windows machine: OS, processor, memory, hardware vendor, installer
 * and .NET versions, screen density and free disk space. It draws them from WMI, the registry, a
 * system file and native calls. Some properties cache their first result in a backing field and
 * skip the query on later reads; others query again on every read. Most getters log failures
 * through Logger and return an "Unknown" marker or null instead of throwing.
 * CommonHelper.GetApplication builds a new instance on each call and reads OSEdition and
 * OSVersion, so nothing cached here outlives that call.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32;
using System.Threading;
using System.Management;
using Intuit.Analytics.Client.Internal.Native;


namespace Intuit.Analytics.Client.Internal.Helper
{
    /// <summary>
    /// Each instance keeps its own cache, so a cached value lasts only as long as the object that
    /// read it.
    /// </summary>
    internal class ComputerInfo
    {
        /// <summary>
        /// A null value means the OS edition has not been read yet, so the cached "Unknown" markers
        /// are never queried again.
        /// </summary>
        private string mOSEdition;
        /// <summary>
        /// Stays null when no service pack is installed or the query fails.
        /// </summary>
        private System.Version mOSServicePackVersion;
        /// <summary>
        /// This separate flag is needed because null is a valid cached result for the service pack
        /// version and cannot mark "not yet read".
        /// </summary>
        private bool mOSServicePackVersionRetrieved = false;

        /// <summary>
        /// Backing fields for OSVersion and OSBuildNumber; they hold the last result but are not
        /// used to skip a query.
        /// </summary>
        private string osVersion;
        private string osBuildNumber;
        
        private string mOSArchitecture;
        private string mProcessorType;
        /// <summary>
        /// A nullable value with no value yet means the speed was never read successfully.
        /// </summary>
        private float? mProcessorSpeedInGHz;

        private string mComputerVendor;
        private string mComputerModelName;
        
        private WindowsExperienceIndex mWindowsExperienceIndex;

        public string OSEdition
        {
            get
            {
                // The edition is read once per instance; a later read returns the cached text,
                // including either unknown marker.
                if (mOSEdition != null)
                {
                    return mOSEdition;
                }

                try
                {
                    if (WmiUtilities.DoesWmiClassExist("Win32_OperatingSystem"))
                    {
                        mOSEdition = WmiUtilities.QueryWmiText("Win32_OperatingSystem", "Caption");
                    }
                    else
                    {
                        // A missing WMI class and a failed query give two distinct markers, which
                        // lets the cause be told apart in the reported data.
                        mOSEdition = "(Unknown OS Edition)";
                    }
                }
                catch(Exception e)
                {
                    Logger.Error("Failed to retrieve OSEdition", e);
                    mOSEdition = "Unknown";
                }

                return mOSEdition;
            }
        }

        public System.Version OSServicePackVersion
        {
            get
            {

                // The flag skips a second WMI query even when the first read found no service pack
                // or failed.
                if (mOSServicePackVersionRetrieved)
                {
                    return mOSServicePackVersion;
                }

                try
                {
                    ushort major = 0;
                    ushort minor = 0;
                    if (WmiUtilities.DoesWmiClassExist("Win32_OperatingSystem"))
                    {
                        // Each cast unboxes and throws if WMI returns another type; the catch then
                        // leaves the version null.
                        major = (ushort)WmiUtilities.QueryWmi("Win32_OperatingSystem", "ServicePackMajorVersion");
                        minor = (ushort)WmiUtilities.QueryWmi("Win32_OperatingSystem", "ServicePackMinorVersion");
                    }

                    // A service pack level of 0.0 means none is installed and keeps the result
                    // null. For example, major 1 and minor 0 gives version 1.0.
                    if (major != 0 || minor != 0)
                    {
                        mOSServicePackVersion = new System.Version(major, minor);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve OSServicePackVersion", e);
                }

                // The flag is set on every path, so a failed read is not retried.
                mOSServicePackVersionRetrieved = true;

                return mOSServicePackVersion;                
            }
        }

        public string OSVersion
        {
            get
            {                
                // No cache check, so each read queries WMI again. If the class is missing, the
                // value from the previous read, or null, is returned.
                try
                {
                    if (WmiUtilities.DoesWmiClassExist("Win32_OperatingSystem"))
                    {
                        osVersion = WmiUtilities.QueryWmiText("Win32_OperatingSystem", "Version");
                    }
                }
                catch(Exception e)
                {
                    Logger.Error("Failed to retrieve OSVersion", e);
                    osVersion = "Unknown";
                }
                
                return osVersion;
            }
        }

        public string OSBuildNumber
        {
            get
            {                
                try
                {
                    // Like OSVersion, this queries on every read and keeps the previous value when
                    // the class is missing.
                    if (WmiUtilities.DoesWmiClassExist("Win32_OperatingSystem"))
                    {
                        osBuildNumber = WmiUtilities.QueryWmiText("Win32_OperatingSystem", "BuildNumber");
                    }
                }
                catch(Exception e)
                {
                    Logger.Error("Failed to retrieve OSBuildNumber", e);
                    osBuildNumber = "Unknown";
                }
                return osBuildNumber;
            }
        }

        public string OSArchitecture
        {
            get
            {
                if (mOSArchitecture != null)
                {
                    return mOSArchitecture;
                }

                try
                {
                    // There is no class-existence check here; any failure becomes "Unknown". An
                    // address width of 64 gives "64-bit".
                    mOSArchitecture = WmiUtilities.QueryWmi("Win32_Processor", "AddressWidth") + "-bit";
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve OSArchitecture", e);
                    mOSArchitecture = "Unknown";
                }

                return mOSArchitecture;
            }
        }

        public string ProcessorType
        {
            get
            {
                if (mProcessorType != null)
                {
                    return mProcessorType;
                }
                
                try
                {
                    // The manufacturer text is cached once it is read, including the "Unknown"
                    // fallback.
                    mProcessorType = WmiUtilities.QueryWmiText("Win32_Processor", "Manufacturer");
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve ProcessorType", e);
                    mProcessorType = "Unknown";
                }

                return mProcessorType;
            }
        }

        public float? ProcessorSpeedInGHz
        {
            get
            {
                if (mProcessorSpeedInGHz.HasValue)
                {
                    return mProcessorSpeedInGHz;
                }

                try
                {
                    // WMI reports the clock in MHz; dividing by 1000 turns, for example, 2400 into
                    // 2.4 GHz.
                    uint currentClockSpeedInMHz = (uint)WmiUtilities.QueryWmi("Win32_Processor", "CurrentClockSpeed");
                    mProcessorSpeedInGHz = (float)currentClockSpeedInMHz / 1000;                    
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve ProcessorSpeedInGHz", e);
                    // Failures are not cached, so the next read tries WMI again.
                    return null;
                }

                return mProcessorSpeedInGHz.Value;
            }
        }

        public int ProcessorCount
        {
            get
            {
                // Reads the runtime's logical processor count directly, with no WMI query.
                return Environment.ProcessorCount;
            }
        }

        public ulong? PhysicalRamInMB
        {
            get
            {
                try
                {
                    if (!WmiUtilities.DoesWmiClassExist("Win32_PhysicalMemory"))
                    {
                        return null;
                    }

                    WqlObjectQuery query = new WqlObjectQuery("SELECT * FROM Win32_PhysicalMemory");
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                    ManagementObjectCollection response = searcher.Get();

                    if (response == null)
                    {
                        return null;
                    }

                    ulong physicalRamAsBytes = 0;
                    foreach (ManagementObject mo in response)
                    {
                        // Capacities of all memory modules are summed. Two modules of 4294967296
                        // bytes each give 8589934592 bytes, which becomes 8192 MB after integer
                        // division.
                        physicalRamAsBytes += (ulong)mo["Capacity"];
                    }

                    // Integer division drops any part of a megabyte left over.
                    return physicalRamAsBytes / (1024 * 1024);
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve PhysicalRamInMB", e);
                    return null;
                }
            }
        }

        public string ComputerVendor
        {
            get
            {
                if (mComputerVendor != null)
                {
                    return mComputerVendor;
                }
                
                try
                {
                    if (WmiUtilities.DoesWmiClassExist("Win32_ComputerSystemProduct"))
                    {
                        mComputerVendor = WmiUtilities.QueryWmiText("Win32_ComputerSystemProduct", "Vendor");
                    }
                    else
                    {
                        // As with the OS edition, a missing class and a failed query leave
                        // different cached markers.
                        mComputerVendor = "(Unknown Computer Vendor)";
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve ComputerVendor", e);
                    mComputerVendor = "Unknown";
                }

                return mComputerVendor;
            }
        }
        
        public string ComputerModelName
        {
            get
            {
                if (mComputerModelName != null)
                {
                    return mComputerModelName;
                }
                
                try
                {
                    if (WmiUtilities.DoesWmiClassExist("Win32_ComputerSystemProduct"))
                    {
                            // The model name comes from the same WMI class as the vendor and is
                            // cached the same way.
                            mComputerModelName = WmiUtilities.QueryWmiText("Win32_ComputerSystemProduct", "Name");
                    }
                    else
                    {
                        mComputerModelName = "(Unknown Computer Model Name)";
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve ComputerModelName", e);
                    mComputerModelName = "Unknown";
                }

                return mComputerModelName;
            }
        }

        public WindowsExperienceIndex WindowsExperienceIndex
        {
            get
            {
                if (mWindowsExperienceIndex == null)
                {
                    // Created on first access and reused by later reads of this instance.
                    mWindowsExperienceIndex = new WindowsExperienceIndex();
                }

                return mWindowsExperienceIndex;
            }
        }

        public string Locale
        {
            get
            {
                // The culture of the calling thread, such as "en-US", so the result can differ
                // between threads.
                return Thread.CurrentThread.CurrentCulture.ToString();
            }
        }

        public Version WindowsInstallerVersion
        {
            get
            {
                try
                {
                    string systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    // The Windows Installer version is taken from the file version of msi.dll in
                    // the system folder.
                    string msiFilePath = System.IO.Path.Combine(systemFolder, "msi.dll");

                    if (!File.Exists(msiFilePath))
                    {
                        Logger.Error("Failed to retrieve WindowsInstallerVersion");
                        return null;
                    }

                    // The Version constructor throws when FileVersion is not plain dotted numbers;
                    // the catch then returns null.
                    return new Version(FileVersionInfo.GetVersionInfo(msiFilePath).FileVersion);
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve WindowsInstallerVersion", e);
                    return null;
                }
            }
        }

        public string DotNet4Version
        {
            get
            {
                try
                {
                    // The key is opened read-only; null means the .NET 4 client profile is not
                    // registered.
                    RegistryKey clientFullEntry = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Client", false);
                    if (clientFullEntry == null)
                    {
                        return null;
                    }

                    using (clientFullEntry)
                    {
                        object versionNumberStringAsObject = clientFullEntry.GetValue("Version");
                        if (versionNumberStringAsObject == null)
                        {
                            return null;
                        }

                        string versionNumberAsString = versionNumberStringAsObject.ToString();

                        object versionSpObject = clientFullEntry.GetValue("Servicing");
                        // The (int) cast throws on a non-integer value, which the catch turns into
                        // null. For example, Version "4.0.30319" with Servicing 1 gives "4.0.30319
                        // SP 1".
                        if (versionSpObject != null && (int)versionSpObject > 0)
                        {
                            versionNumberAsString += " SP " + versionSpObject;
                        }

                        return versionNumberAsString;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve DotNet4Version", e);
                    return null;
                }
            }
        }

        public string MediaCenterIdentity
        {
            get
            {
                try
                {
                    // The result is the raw "Ident" value as text, or null when the key or value
                    // is absent.
                    RegistryKey mediaCenterEntry = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Media Center", false);
                    if (mediaCenterEntry == null)
                    {
                        return null;
                    }

                    using (mediaCenterEntry)
                    {
                        object mediaCenterValueObject = mediaCenterEntry.GetValue("Ident");
                        if (mediaCenterValueObject == null)
                        {
                            return null;
                        }

                        string mediaCenterValue = mediaCenterValueObject.ToString();

                        return mediaCenterValue;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve MediaCenterIdentity", e);
                    return null;
                }
            }
        }

        public int? ScreenDotsPerInch
        {
            get
            {
                IntPtr screenDc = IntPtr.Zero;

                try
                {
                    // A zero window handle asks for the device context of the whole screen; a zero
                    // result becomes a Win32Exception, which is logged and returned as null.
                    screenDc = User32NativeMethods.GetDC(IntPtr.Zero);
                    if (screenDc == IntPtr.Zero)
                    {
                        throw new Win32Exception();
                    }

                    int horizontalDensity = Gdi32NativeMethods.GetDeviceCaps(screenDc, (int)GetDeviceCap.LOGPIXELSX);
                    int verticalDensity = Gdi32NativeMethods.GetDeviceCaps(screenDc, (int)GetDeviceCap.LOGPIXELSY);
                    
                    // Only the horizontal logical pixels per inch is returned.
                    return horizontalDensity;
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve ScreenDotsPerInch", e);
                    return null;
                }
                finally
                {
                    // The finally block releases the device context on every path once it was
                    // obtained, including the return path.
                    if (screenDc != IntPtr.Zero)
                    {
                        User32NativeMethods.ReleaseDC(IntPtr.Zero, screenDc);
                    }
                }
            }
        }

        public double? FreeDiskSpaceInGB
        {
            get
            {
                try
                {
                    // Free space is measured on the volume that holds the shared application data
                    // folder.
                    string directory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    ulong freeSpaceInBytes, totalSpaceInBytes, totalFreeSpaceInBytes;

                    Kernel32NativeMethods.GetDiskFreeSpaceEx(directory, out freeSpaceInBytes, out totalSpaceInBytes, out totalFreeSpaceInBytes);

                    const double bytesToGB = (1024 * 1024 * 1024);

                    // Bytes become gigabytes rounded to two places; 53687091200 free bytes gives
                    // 50.0.
                    return Math.Round(freeSpaceInBytes / bytesToGB, 2);
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to retrieve FreeDiskSpaceInGB", e);
                    return null;
                }
            }
        }
    }
}
