namespace Intuit.Dalvevik.Quaroria.Service.Delivery
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Map;
    using Intuit.Jalrato.Esd.WinClient.Api;
    using Intuit.Jalrato.Esd.WinClient.Api.Updates;
    using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

    /// <summary>
    /// The delivery service over the update client (part 015). The program registers itself from
    /// its application descriptor, SkinnableUX.xml in its folder (<see cref="ConfigManager.ConfigDirectory"/>),
    /// the file that the installer registers too. Members that nothing in the program calls yet
    /// do nothing.
    /// </summary>
    public class eDelivery : IDeliveryService
    {
        private const string DescriptorFileName = "SkinnableUX.xml";

        private static readonly eDelivery instance = new eDelivery();

        /// <summary>The descriptor registered by <see cref="Startup"/>; null before.</summary>
        private ApplicationDescriptor mDescriptor;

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

        /// <summary>
        /// The program and its components as registered, with their versions; empty before Startup.
        /// </summary>
        public DeliveryServiceVersionList GetInstalledList()
        {
            DeliveryServiceVersionList list = new DeliveryServiceVersionList();
            if (this.mDescriptor != null)
            {
                list.VersionList.Add(new DeliveryServiceVersionItem(this.mDescriptor.DisplayName, this.mDescriptor.Version));
                foreach (ComponentDescriptor component in this.mDescriptor.Components)
                {
                    list.VersionList.Add(new DeliveryServiceVersionItem(component.DisplayName ?? component.Name, component.Version));
                }
            }
            return list;
        }

        /// <summary>
        /// The updates installed through the update client: each package's internal name and
        /// version; empty before Startup.
        /// </summary>
        public DeliveryServiceVersionList GetInternalVersionDetails()
        {
            DeliveryServiceVersionList list = new DeliveryServiceVersionList();
            if (this.mDescriptor != null)
            {
                foreach (InstallUpdateActivity installed in new UpdateManagerModel(this.mDescriptor.ApplicationId).GetCurrentlyInstalledUpdates(false))
                {
                    list.VersionList.Add(new DeliveryServiceVersionItem(installed.UpdatePackage.InternalName, installed.UpdatePackage.MajorVersion + "." + installed.UpdatePackage.MinorVersion));
                }
            }
            return list;
        }

        public bool StateRemovePrefill(StateFulfillEventArgs sffea, bool removeEntitlement) { return false; }

        public bool StatePrefill(StateFulfillEventArgs sffea, bool register) { return false; }

        public bool StateFulfill(StateFulfillEventArgs sffea) { return false; }

        public bool StateFulfill(StateFulfillEventArgs sffea, bool manualUpdate, bool useSpecialRebuildTabBar = false) { return false; }

        /// <summary>
        /// Registers the program again (its version or components may have changed since the
        /// install), asks for the update setting when none is set yet, and offers the startup
        /// updates that the update client holds, the dialogs owned by parentDialog. Without a
        /// descriptor it throws FileNotFoundException: the program then runs without updates.
        /// </summary>
        public bool Startup(IWin32Window parentDialog)
        {
            string fileName = Path.Combine(ConfigManager.ConfigDirectory, DescriptorFileName);
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("No application descriptor", fileName);
            }
            ApplicationDescriptor descriptor = ApplicationDescriptor.FromXmlFile(fileName);
            RegistrationManager.Register(descriptor);
            this.mDescriptor = descriptor;
            Logger.Instance().Info("Delivery: registered " + descriptor.ApplicationId + " version " + descriptor.Version);

            UpdateManagerUX manager = new UpdateManagerUX(descriptor.ApplicationId);
            if (manager.IsSetupRequired)
            {
                manager.CreateSetupDialog().ShowDialog(parentDialog);
            }
            if (manager.AreStartupUpdatesAvailable)
            {
                UpdateDialog dialog = manager.CreateUpdateDialog();
                dialog.StartupMode = true;
                dialog.ShowDialog(parentDialog);
            }
            return true;
        }

        public Exception PostStartupDeliveryMaintenance() { return null; }

        public void MinimalStartup() { }

        public void SetInstallerConfigXmlFileName(string installerConfigXmlFileName) { }

        public bool ManualUpdate(IWin32Window parentDialog) { return false; }

        public void Preferences(IWin32Window parentDialog) { }

        public void ViewUpdateHistory(IWin32Window parentDialog) { }

        public bool AddComponentAndRegister(string name, string displayName) { return false; }

        public bool AddState(IWin32Window parentDialog, string name, string displayName) { return false; }

        public bool IsStateAvailable(string fsid) { return false; }

        public int PreferenceLookup() { return 0; }

        public bool IsUpdateAvailable() { return false; }

        public bool IsCriticalUpdatesAvailable() { return false; }

        public void CheckForUpdatesAsync() { }
    }
}
