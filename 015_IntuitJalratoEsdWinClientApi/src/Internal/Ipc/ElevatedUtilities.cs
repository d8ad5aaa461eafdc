/*
 * Decides whether a shared-downloads client or server setting change needs elevation, and switches
 * the matching Windows Firewall rules on or off from how many shared-downloads clients and servers
 * are installed. The firewall is reached through two rule APIs, the advanced one and the V2 one;
 * the advanced one is tried first, and the V2 one is used only when the advanced one is unusable.
 * The elevation checks read the per-application setting from that application's persistent store
 * and compare it with the current rule state. The update path counts installed clients and
 * servers, then enables or disables rules by name. Update-setting notifications are passed on to
 * subscribers through a static event.
 */
using System;
using System.Collections.Generic;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Portable;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Map.WindowsFirewallUtilities.Configuration;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Ipc
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ElevatedUtilities : MarshalByRefObject
    {
        public ElevatedUtilities()
        {
        }

        /// <summary>
        /// Returns true every time once the log call finishes; the value carries no state of its
        /// own.
        /// </summary>
        public bool Available
        {
            get
            {
                ((DotNetLogger) sLog).Method(System.Reflection.MethodBase.GetCurrentMethod());
                return true;
            }
        }

        /// <summary>
        /// Static, so every instance in the domain shares one subscriber list; calling
        /// HandleUpdateSettingChanged on any instance raises it for all subscribers.
        /// </summary>
        public static event EventHandler<UpdateSettingUpdatedEventArgs> UpdateSettingUpdated;

        public void HandleUpdateSettingChanged(string applicationId)
        {
            ((Core.Portable.Logging.Logger) sLog).Debug("Update setting changed");
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null to invoke.
            EventHandler<UpdateSettingUpdatedEventArgs> handler = UpdateSettingUpdated;
            if (handler != null)
            {
                ((Core.Portable.Logging.Logger) sLog).Debug(
                    "Firing update setting changed event");
                handler(this, new UpdateSettingUpdatedEventArgs(applicationId));
            }
        }

        /// <summary>
        /// With the update setting on, the result is true only when exactly one installed client
        /// exists, this application is a registered client, and the firewall is already open; with
        /// it off, the result is true when the firewall is not open. Example: setting on, two
        /// installed clients, so false; setting off, rules closed, so true.
        /// </summary>
        public bool IsElevationNeededForSharedDownloadsClientChange(String applicationId)
        {
            // When neither firewall API is both available and functional, no rule can change, so
            // no elevation is reported.
            if (!CanFirewallBeChanged())
            {
                return false;
            }

            // The setting is read from the store directory of this application, so each
            // application id gives its own answer.
            var installDataDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(applicationId);
            var deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(installDataDirectory);
            bool sharedDownloadClientEnabledInUpdate = deliveryTargetDataAccessor.GetSharedDownloadsClient(applicationId);
            // Open here means the V2 rule is enabled, or the UDP-In, UDP-Out and TCP-Out advanced
            // rules are all enabled.
            bool firewallExceptionIsInPlace = IsWindowsFirewallOpenForSharedDownloadsClient();
            if (sharedDownloadClientEnabledInUpdate)
            {
                // Update says we're supposed to be enabled
                uint sharedDownloadsClientCount = GetInstalledSharedDownloadsClientCount();
                var sharedDownloadsClientDataAccessor = new SharedDownloadsClientDataAccessor();
                var thisIsAnInstalledSharedDownloadsClient = sharedDownloadsClientDataAccessor.Exists(applicationId);
                return sharedDownloadsClientCount == 1 && // this is the first shared downloads client installed
                       thisIsAnInstalledSharedDownloadsClient &&
                       firewallExceptionIsInPlace;
            }
            else
            {
                // With the setting off, the answer depends only on whether rules are still open.
                return !firewallExceptionIsInPlace;
            }
        }
        
        /// <summary>
        /// Follows the same steps as the client check, but reads the server setting, counts
        /// installed servers and tests TCP-In instead of TCP-Out.
        /// </summary>
        public bool IsElevationNeededForSharedDownloadsServerChange(String applicationId)
        {
            if (!CanFirewallBeChanged())
            {
                return false;
            }

            var installDataDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(applicationId);
            var deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(installDataDirectory);
            bool sharedDownloadServerEnabledInUpdate = deliveryTargetDataAccessor.GetSharedDownloadsServer(applicationId);
            bool firewallExceptionIsInPlace = IsWindowsFirewallOpenForSharedDownloadsServers();
            if (sharedDownloadServerEnabledInUpdate)
            {
                // Update says we're supposed to be enabled
                uint sharedDownloadsServerCount = GetInstalledSharedDownloadsServerCount();
                var sharedDownloadsServerDataAccessor = new SharedDownloadsServerDataAccessor();
                var thisIsAnInstalledSharedDownloadsServer = sharedDownloadsServerDataAccessor.Exists(applicationId);
                return sharedDownloadsServerCount == 1 && // this is the first shared downloads server installed
                       thisIsAnInstalledSharedDownloadsServer &&
                       firewallExceptionIsInPlace;
            }
            else
            {
                return !firewallExceptionIsInPlace;
            }
        }

        /// <summary>
        /// Counts installed clients and servers, then hands them to the internal overload. There,
        /// enableAllowed only gates turning rules on; turning them off always goes ahead.
        /// </summary>
        public void UpdateSharedDownloadsWindowsFirewallSettings(bool enableAllowed)
        {
            ((DotNetLogger) sLog).Method(System.Reflection.MethodBase.GetCurrentMethod(), enableAllowed);
            uint sharedDownloadsClientCount = GetInstalledSharedDownloadsClientCount();
            uint sharedDownloadsServerCount = GetInstalledSharedDownloadsServerCount();
            UpdateSharedDownloadsWindowsFirewallSettings(sharedDownloadsClientCount, sharedDownloadsServerCount,
                enableAllowed);

        }

        /// <summary>
        /// The advanced API is checked before V2; either one being available and functional is
        /// enough.
        /// </summary>
        private bool CanFirewallBeChanged()
        {
            if (WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedAvailable() &&
                WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedFunctional())

            {
                return true;
            }

            if (WindowsFirewallV2Rule.IsWindowsFirewallV2Available() &&
                WindowsFirewallV2Rule.IsWindowsFirewallV2Functional())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An enabled V2 rule alone counts as open; otherwise all three advanced rules must be
        /// enabled, and any one missing or off gives false.
        /// </summary>
        private bool IsWindowsFirewallOpenForSharedDownloadsServers()
        {
            if (IsV2RuleEnabled(sFirewallV2RuleName))
            {
                return true;
            }

            return
                IsAdvancedRuleEnabled(sUdpInAdvancedFirewallRuleName) &&
                IsAdvancedRuleEnabled(sUdpOutAdvancedFirewallRuleName) &&
                IsAdvancedRuleEnabled(sTcpInAdvancedFirewallRuleName);
        }

        private bool IsWindowsFirewallOpenForSharedDownloadsClient()
        {
            if (IsV2RuleEnabled(sFirewallV2RuleName))
            {
                return true;
            }

            return
                IsAdvancedRuleEnabled(sUdpInAdvancedFirewallRuleName) &&
                IsAdvancedRuleEnabled(sUdpOutAdvancedFirewallRuleName) &&
                IsAdvancedRuleEnabled(sTcpOutAdvancedFirewallRuleName);
        }

        /// <summary>
        /// Gives false when the V2 API is unusable or no rule has this name; otherwise gives the
        /// rule's own Enabled value.
        /// </summary>
        internal bool IsV2RuleEnabled(string name)
        {
            if (WindowsFirewallV2Rule.IsWindowsFirewallV2Available() && WindowsFirewallV2Rule.IsWindowsFirewallV2Functional())
            {
                WindowsFirewallV2Rule v2Rule = WindowsFirewallV2Rule.FindByName(name);

                if (v2Rule != null)
                {
                    return v2Rule.Enabled.Value;
                }
            }

            return false;
        }
        /// <summary>
        /// Mirrors IsV2RuleEnabled for the advanced API: unusable API or an unknown name gives
        /// false.
        /// </summary>
        internal bool IsAdvancedRuleEnabled(string name)
        {
            if (WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedAvailable() && WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedFunctional())
            {
                WindowsFirewallAdvancedRule advancedRule = WindowsFirewallAdvancedRule.FindByName(name);

                if (advancedRule != null)
                {
                    return advancedRule.Enabled.Value;
                }	
            }

            return false;
        }        
        
        /// <summary>
        /// Counts only registered client ids whose application is installed. Registered but
        /// uninstalled ids are logged and skipped. An empty list gives 0.
        /// </summary>
        private uint GetInstalledSharedDownloadsClientCount()
        {
            uint count = 0;
            var clientDataAccessor = new SharedDownloadsClientDataAccessor();
            var appIds = clientDataAccessor.GetClientApplicationIds();
            foreach (var appId in appIds)
            {
                if (ApplicationDescriptor.IsInstalled(appId))
                {
                    sLog.Debug(appId + " is a Shared Downloads client");
                    count++;
                }
                else
                {
                    sLog.Debug(appId + " is a Shared Downloads client, but it's not installed.");
                }
            }

            return count;
        }

        /// <summary>
        /// Same counting as the client version, taken over the registered server ids.
        /// </summary>
        private uint GetInstalledSharedDownloadsServerCount()
        {
            uint count = 0;
            var serverDataAccessor = new SharedDownloadsServerDataAccessor();
            var appIds = serverDataAccessor.GetServerApplicationIds();
            foreach (var appId in appIds)
            {
                if (ApplicationDescriptor.IsInstalled(appId))
                {
                    sLog.Debug(appId + " is a Shared Downloads server");
                    count++;
                }
                else
                {
                    sLog.Debug(appId + " is a Shared Downloads server, but it's not installed.");
                }
            }

            return count;
        }

        /// <summary>
        /// With the advanced API usable, the old V2 rule is removed first, and then each advanced
        /// rule is set on its own condition. Otherwise, with V2 usable, its single rule is set.
        /// When neither API is usable, nothing is changed.
        /// </summary>
        internal void UpdateSharedDownloadsWindowsFirewallSettings(uint installedSharedDownloadsClients,
            uint installedSharedDownloadsServers, bool enableAllowed)
        {
            sLog.Debug("WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedAvailable = " + WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedAvailable());
            sLog.Debug("WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedFunctional = " + WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedFunctional());
            sLog.Debug("WindowsFirewallV2Rule.IsWindowsFirewallV2Available = " + WindowsFirewallV2Rule.IsWindowsFirewallV2Available());
            sLog.Debug("WindowsFirewallV2Rule.IsWindowsFirewallV2Functional = " + WindowsFirewallV2Rule.IsWindowsFirewallV2Functional());
            if (WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedAvailable() &&
                WindowsFirewallAdvancedRule.IsWindowsFirewallAdvancedFunctional())

            {
                sLog.Debug("Checking Advanced Firewall rules");
                // A failed removal is logged as a warning and swallowed, so the advanced rules
                // below are still updated.
                if (WindowsFirewallV2Rule.IsWindowsFirewallV2Available() && WindowsFirewallV2Rule.IsWindowsFirewallV2Functional())
                {
                    try{
                        WindowsFirewallV2Rule v2Rule = WindowsFirewallV2Rule.FindByName(sFirewallV2RuleName);
                        if (v2Rule != null)
                        {
                            sLog.Info("Deleting old WindowsFirewallV2Rule " + sFirewallV2RuleName);
                            v2Rule.Remove();
                        }
                    }catch(Exception e){
                        sLog.Warning("Failed to remove old firewall rule", e);
                    }
                }
                // The UDP rules serve both roles, so they stay on while at least one client or
                // server is installed.
                bool enable = (installedSharedDownloadsClients + installedSharedDownloadsServers) > 0;
                // Disabling always applies; enabling needs enableAllowed. Example: 1 client, 0
                // servers, enableAllowed false: UDP is skipped, TCP-In is turned off, and TCP-Out
                // is skipped.
                if (!enable || (enable && enableAllowed))
                {
                    UpdateAdvancedRule(sUdpInAdvancedFirewallRuleName, enable);
                    UpdateAdvancedRule(sUdpOutAdvancedFirewallRuleName, enable);
                }

                // The inbound TCP rule depends only on installed servers.
                enable = (installedSharedDownloadsServers > 0);
                if (!enable || (enable && enableAllowed))
                {
                    UpdateAdvancedRule(sTcpInAdvancedFirewallRuleName, enable);
                }

                // The outbound TCP rule depends only on installed clients.
                enable = (installedSharedDownloadsClients > 0);
                if (!enable || (enable && enableAllowed))
                {
                    UpdateAdvancedRule(sTcpOutAdvancedFirewallRuleName, enable);
                }
            }
            else if (WindowsFirewallV2Rule.IsWindowsFirewallV2Available() && WindowsFirewallV2Rule.IsWindowsFirewallV2Functional())
            {
                sLog.Debug("Checking V2 Firewall rules");

                // The single V2 rule covers both roles, so any installed client or server turns it
                // on.
                bool enable = ((installedSharedDownloadsClients + installedSharedDownloadsServers) > 0);
                if (!enable || (enable && enableAllowed))
                {
                    UpdateV2Rule(sFirewallV2RuleName, enable);
                }
            }
        }

        /// <summary>
        /// A rule that is not found is only logged, never created. Modify is called only when the
        /// stored state differs, so an unchanged rule is not written.
        /// </summary>
        private void UpdateAdvancedRule(string ruleName, bool enable)
        {
            var advancedRule = WindowsFirewallAdvancedRule.FindByName(ruleName);
            if (advancedRule == null)
            {
                sLog.Debug(ruleName + " Advanced Firewall rule not found");
                return;
            }

            if (advancedRule.Enabled.Value != enable)
            {
                sLog.Debug("Changing " + ruleName + " Advanced Firewall rule to " + enable);
                // The new value is set on the object first, and Modify then commits it to the
                // firewall.
                advancedRule.Enabled.Value = enable;
                advancedRule.Modify();
                sLog.Debug("Changed " + ruleName + " Advanced Firewall rule to " + enable);
            }
            else
            {
                sLog.Debug("No need to change " + ruleName);
            }
        }

        /// <summary>
        /// Same find, compare and commit steps as UpdateAdvancedRule, using the V2 API.
        /// </summary>
        private void UpdateV2Rule(string ruleName, bool enable)
        {
            var v2Rule = WindowsFirewallV2Rule.FindByName(ruleName);
            if (v2Rule == null)
            {
                sLog.Debug(ruleName + " V2 Firewall rule not found");
                return;
            }

            if (v2Rule.Enabled.Value != enable)
            {
                sLog.Debug("Changing " + ruleName + " V2 Firewall rule to " + enable);
                v2Rule.Enabled.Value = enable;
                v2Rule.Modify();
                sLog.Debug("Changed " + ruleName + " V2 Firewall rule to " + enable);
            }
            else
            {
                sLog.Debug("No need to change " + ruleName);
            }
        }

    /// <summary>
    /// The logger is named after the declaring type, found by reflection.
    /// </summary>
    private static ApiLogger sLog = ApiLogger.GetInstance(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// The client check and the server check both use this one V2 rule name.
        /// </summary>
        internal static string sFirewallV2RuleName = "AlsaRio v4 Shared Downloads Server";

        /// <summary>
        /// Both UDP advanced rules are required in both checks, so either one being off makes both
        /// report closed.
        /// </summary>
        internal static string sUdpInAdvancedFirewallRuleName =
            "AlsaRio v4 - Shared Downloads (AlsaRioService.exe-UDP-In)";

        internal static string sUdpOutAdvancedFirewallRuleName =
            "AlsaRio v4 - Shared Downloads (AlsaRioService.exe-UDP-Out)";

        /// <summary>
        /// Checked only for servers and enabled only when a server is installed.
        /// </summary>
        internal static string sTcpInAdvancedFirewallRuleName =
            "AlsaRio v4 - Shared Downloads (AlsaRioService.exe-TCP-In)";

        /// <summary>
        /// Checked only for clients and enabled only when a client is installed.
        /// </summary>
        internal static string sTcpOutAdvancedFirewallRuleName =
            "AlsaRio v4 - Shared Downloads (AlsaRioService.exe-TCP-Out)";


    }
}
