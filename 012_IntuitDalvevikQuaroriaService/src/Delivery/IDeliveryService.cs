using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
namespace Intuit.Dalvevik.Quaroria.Service.Delivery
{
    /// <summary>
    /// Handles installed components, state downloads and prefill, and product updates. Methods that
    /// take an IWin32Window show UI owned by that window.
    /// </summary>
    public interface IDeliveryService
    {
        /// <summary>
        /// Gets the deliverable services instauktied on the user's PC.
        /// </summary>
        DeliveryServiceVersionList GetInstalledList();

        /// <summary>
        /// TPS Version string
        /// </summary>
        string TpsVersionString { get; }


        /// <summary>
        /// Returns the same list type as GetInstalledList.
        /// </summary>
        DeliveryServiceVersionList GetInternalVersionDetails();

        /// <summary>
        /// removeEntitlement controls whether the entitlement is removed along with the prefill.
        /// </summary>
        bool StateRemovePrefill(StateFulfillEventArgs sffea, bool removeEntitlement);
        bool StatePrefill(StateFulfillEventArgs sffea, bool register);
        bool StateFulfill(StateFulfillEventArgs sffea);
        /// <summary>
        /// useSpecialRebuildTabBar is optional and defaults to false, so existing two-argument
        /// callers keep the default behavior.
        /// </summary>
        bool StateFulfill(StateFulfillEventArgs sffea, bool manualUpdate, bool useSpecialRebuildTabBar = false);
        bool Startup(IWin32Window parentDialog);
        /// <summary>
        /// Any failure is returned as an Exception value rather than thrown, so a null result means
        /// no exception was reported.
        /// </summary>
        Exception PostStartupDeliveryMaintenance();
        /// <summary>
        /// A lighter alternative to Startup that takes no parent window.
        /// </summary>
        void MinimalStartup();
        void SetInstallerConfigXmlFileName(string installerConfigXmlFileName);
        bool ManualUpdate(IWin32Window parentDialog);

        /// <summary>
        /// Invoke the Preferences dialog box.
        /// </summary>
        /// <param name="parentDialog"></param>
        void Preferences(IWin32Window parentDialog);
        void ViewUpdateHistory(IWin32Window parentDialog);
        bool AddComponentAndRegister(string name, string displayName);
        bool AddState(IWin32Window parentDialog, string name, string displayName);
        /// <summary>
        /// fsid identifies the form set of the state.
        /// </summary>
        bool IsStateAvailable(string fsid);
        IList<string> PrefillStates { get; }
        IList<string> NeedEntitlementStates { get; }

        /// <summary>
        /// Lookup the current preference setting: 0 -> update automatically, 1 -> Inform before installing,
        /// 2-> install updates manually.
        /// </summary>
        /// <returns></returns>
        int PreferenceLookup();

        /// <summary>
        /// determines whether updates are available
        /// (SYNCHRONOUS)
        /// </summary>
        /// <returns>true or false</returns>
        bool IsUpdateAvailable();

        /// <summary>
        /// determines whether CFU updates are available
        /// (SYNCHRONOUS)
        /// </summary>   
        /// <returns>true or false</returns>
        bool IsCriticalUpdatesAvailable();

        /// <summary>
        /// Check updates - async call
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "async", Justification = "This is the agreed name between delivery service and TPS")]
        void CheckForUpdatesAsync();
    }
}
