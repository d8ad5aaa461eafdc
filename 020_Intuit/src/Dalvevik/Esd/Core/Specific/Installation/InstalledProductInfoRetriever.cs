/*
 * Reads a product's DisplayName value from its subkey under the machine-wide Uninstall registry
 * key, and returns an empty string when the value cannot be found.
 */
using Microsoft.Win32;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    public class InstalledProductInfoRetriever
    {
        public static string GetInstalledProductDisplayName(string uninstallRegKeyName)
        {
            string subKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + uninstallRegKeyName;

            using (RegistryKey installedProductUninstStrKey = Registry.LocalMachine.OpenSubKey(subKey))
            {
                // A missing key and a missing value both yield string.Empty, so callers cannot
                // tell them apart.
                if (installedProductUninstStrKey == null)
                {
                    return string.Empty;
                }

                object obj = installedProductUninstStrKey.GetValue("DisplayName");

                if (obj == null)
                {
                    return string.Empty;
                }

                return obj.ToString();
            }
        }
    }
}
