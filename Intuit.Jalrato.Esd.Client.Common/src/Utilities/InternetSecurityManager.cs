using Microsoft.Win32;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// Internet Explorer's Enhanced Security Configuration, which blocks the web content of the
    /// update dialogs, read and eased through the registry keys that Windows keeps for it.
    /// </summary>
    public class InternetSecurityManager
    {
        private const string EscKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Active Setup\Installed Components\";
        private const string EscForAdministrators = "{A509B1A7-37EF-4b3f-8CFC-4F3A74704073}";
        private const string EscForUsers = "{A509B1A8-37EF-4b3f-8CFC-4F3A74704073}";
        private const string LockdownKey = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_LOCALMACHINE_LOCKDOWN";

        public bool IsInternetExplorerEnhancedSecurityEnabled()
        {
            return IsInstalled(EscForAdministrators) || IsInstalled(EscForUsers);
        }

        /// <summary>
        /// Lets the web browser controls of these programs show local content.
        /// </summary>
        public void AddExecutablesToInternetExplorerTrustedList(string[] executableNames)
        {
            foreach (string name in executableNames)
            {
                Registry.SetValue(LockdownKey, name, 0, RegistryValueKind.DWord);
            }
        }

        private static bool IsInstalled(string component)
        {
            object value = Registry.GetValue(EscKey + component, "IsInstalled", 0);
            return value is int && (int) value == 1;
        }
    }
}
