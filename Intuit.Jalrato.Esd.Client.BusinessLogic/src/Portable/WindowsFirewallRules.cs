using System;
using Intuit.Jalrato.Map.WindowsFirewallUtilities.Configuration;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Portable
{
    /// <summary>
    /// A rule of the Windows Firewall (the HNetCfg.FwMgr COM object of XP SP2). That firewall is a
    /// Windows component: it is not available here, so no rule is found and none changes.
    /// </summary>
    public class WindowsFirewallV2Rule
    {
        public ConfigurationProperty<bool> Enabled { get; private set; }

        public static bool IsWindowsFirewallV2Available()
        {
            return false;
        }

        public static bool IsWindowsFirewallV2Functional()
        {
            return false;
        }

        public static WindowsFirewallV2Rule FindByName(string name)
        {
            return null;
        }

        public void Modify()
        {
            throw new NotSupportedException("The Windows Firewall is not available");
        }

        public void Remove()
        {
            throw new NotSupportedException("The Windows Firewall is not available");
        }
    }

    /// <summary>
    /// A rule of the Windows Firewall with Advanced Security (the HNetCfg.FwPolicy2 COM object of
    /// Vista and later): not available here either.
    /// </summary>
    public class WindowsFirewallAdvancedRule
    {
        public ConfigurationProperty<bool> Enabled { get; private set; }

        public static bool IsWindowsFirewallAdvancedAvailable()
        {
            return false;
        }

        public static bool IsWindowsFirewallAdvancedFunctional()
        {
            return false;
        }

        public static WindowsFirewallAdvancedRule FindByName(string name)
        {
            return null;
        }

        public void Modify()
        {
            throw new NotSupportedException("The Windows Firewall is not available");
        }
    }
}

namespace Intuit.Jalrato.Map.WindowsFirewallUtilities.Configuration
{
    /// <summary>
    /// A setting of a firewall rule; Modify writes the changed values.
    /// </summary>
    public class ConfigurationProperty<T>
    {
        public T Value { get; set; }
    }
}
