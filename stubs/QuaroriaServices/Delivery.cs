// Stand-in for the update delivery service (part 015's client is not joined here): no update is found or installed.
namespace Intuit.Dalvevik.Quaroria.Service.Delivery
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class eDelivery : IDeliveryService
    {
        private static readonly eDelivery instance = new eDelivery();

        public static eDelivery Instance
        {
            get { return instance; }
        }


        public eDelivery()
        {
            this.TpsVersionString = typeof(eDelivery).Assembly.GetName().Version.ToString();
        }

        /// <summary>The version of the installed engine: this program's.</summary>
        public string TpsVersionString { get; set; }

        public IList<string> PrefillStates { get; set; }

        public IList<string> NeedEntitlementStates { get; set; }

        public DeliveryServiceVersionList GetInstalledList() { return default(DeliveryServiceVersionList); }

        public DeliveryServiceVersionList GetInternalVersionDetails() { return default(DeliveryServiceVersionList); }

        public bool StateRemovePrefill(StateFulfillEventArgs sffea, bool removeEntitlement) { return false; }

        public bool StatePrefill(StateFulfillEventArgs sffea, bool register) { return false; }

        public bool StateFulfill(StateFulfillEventArgs sffea) { return false; }

        public bool StateFulfill(StateFulfillEventArgs sffea, bool manualUpdate, bool useSpecialRebuildTabBar = false) { return false; }

        public bool Startup(IWin32Window parentDialog) { Intuit.Dalvevik.Map.Logger.Instance().Info("Delivery: no update service, version " + this.TpsVersionString); return true; }

        public Exception PostStartupDeliveryMaintenance() { return default(Exception); }

        public void MinimalStartup() { }

        public void SetInstallerConfigXmlFileName(string installerConfigXmlFileName) { }

        public bool ManualUpdate(IWin32Window parentDialog) { return false; }

        public void Preferences(IWin32Window parentDialog) { }

        public void ViewUpdateHistory(IWin32Window parentDialog) { }

        public bool AddComponentAndRegister(string name, string displayName) { return false; }

        public bool AddState(IWin32Window parentDialog, string name, string displayName) { return false; }

        public bool IsStateAvailable(string fsid) { return false; }

        public int PreferenceLookup() { return default(int); }

        public bool IsUpdateAvailable() { return false; }

        public bool IsCriticalUpdatesAvailable() { return false; }

        public void CheckForUpdatesAsync() { }
    }
}
