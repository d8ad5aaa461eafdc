/*
 * Holds the options for the update dialog: which updates to show, which confirmations to skip,
 * custom text for each dialog stage, per-component display overrides and the dialog's result. The
 * class is serializable. The copy constructor builds a fresh result and clones the display
 * properties, so the result and the display property collection of a copy can be edited without
 * changing the source. Two events let the host react to navigation in the custom message and veto
 * the start of an update. Their On methods rebuild the owner window from a handle passed as Int64
 * and use it as the event sender.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Intuit.Jalrato.Esd.WinClient.Api.Updates;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.UX
{
    [Serializable()]
    public class UXUpdateDialogData : UXDialogData
    {
        private bool mCriticalUpdatesOnly;
        private bool mStartupMode;
        private bool mSkipUpdatesAvailableConfirmation;
        private bool mSkipSuccessConfirmation;
        private UpdateDialogResult mUpdateDialogResult;
        /// <summary>
        /// Defaults to true, so a new instance reports when no updates are found unless told
        /// otherwise.
        /// </summary>
        private bool mNotifyWhenNoUpdatesAvailable = true;
        private Uri mCustomMessageUri;
        private bool mRequiresAdministrator;
        /// <summary>
        /// The custom text fields start as empty strings rather than null.
        /// </summary>
        private string mCustomCheckingForUpdatesText = String.Empty;
        private string mCustomHeaderTextForUpdatesAvailableDialog = String.Empty;
        private string mCustomSubHeaderTextForUpdatesAvailableForm = String.Empty;
        private string mCustomHeaderTextForInstallUpdatesDialog = String.Empty;
        private string mCustomSubHeaderTextForInstallUpdatesDialog = String.Empty;
        private string mCustomSuccessHeaderTextForRecentUpdatesDialog = String.Empty;
        private PackageDisplayProperties mPackageDisplayProperties = new PackageDisplayProperties();

        public UXUpdateDialogData()
        {
        }

        public UXUpdateDialogData(UXUpdateDialogData dialogData) : base(dialogData)
        {
            mCriticalUpdatesOnly = dialogData.CriticalUpdatesOnly;
            mNotifyWhenNoUpdatesAvailable = dialogData.NotifyWhenNoUpdatesAvailable;
            mStartupMode = dialogData.StartupMode;
            // A null result stays null. Otherwise a new UpdateDialogResult with the same Status
            // and ExitNow is created, so replacing or editing the copy's result leaves the
            // source's result alone.
            if (dialogData.UpdateDialogResult != null)
            {
                mUpdateDialogResult = new UpdateDialogResult(dialogData.UpdateDialogResult.Status, dialogData.UpdateDialogResult.ExitNow);
            }
            mCustomCheckingForUpdatesText = dialogData.CustomCheckingForUpdatesText;
            mCustomHeaderTextForUpdatesAvailableDialog = dialogData.CustomHeaderTextForUpdatesAvailableDialog;
            mCustomSubHeaderTextForUpdatesAvailableForm = dialogData.CustomSubHeaderTextForUpdatesAvailableForm;
            mCustomHeaderTextForInstallUpdatesDialog = dialogData.CustomHeaderTextForInstallUpdatesDialog;
            mCustomSubHeaderTextForInstallUpdatesDialog = dialogData.CustomSubHeaderTextForInstallUpdatesDialog;
            mCustomSuccessHeaderTextForRecentUpdatesDialog = dialogData.CustomSuccessHeaderTextForRecentUpdatesDialog;
            mSkipUpdatesAvailableConfirmation = dialogData.SkipUpdatesAvailableConfirmation;
            mSkipSuccessConfirmation = dialogData.SkipSuccessConfirmation;
            // Clone is called on the source's collection, so the source must have non-null
            // PackageDisplayProperties or this throws a NullReferenceException.
            mPackageDisplayProperties = dialogData.PackageDisplayProperties.Clone();
            mCustomMessageUri = dialogData.CustomMessageUri;
            mRequiresAdministrator = dialogData.RequiresAdministrator;
            // These two auto-properties are copied through their setters, since they have no named
            // backing fields.
            InitiallyHidden = dialogData.InitiallyHidden;
            ProcessToExitWhenUpdating = dialogData.ProcessToExitWhenUpdating;

        }

        public bool CriticalUpdatesOnly
        {
            get { return mCriticalUpdatesOnly; }
            set { mCriticalUpdatesOnly = value; }
        }

        public bool StartupMode
        {
            get { return mStartupMode; }
            set { mStartupMode = value; }
        }

        public bool NotifyWhenNoUpdatesAvailable
        {
            get { return mNotifyWhenNoUpdatesAvailable; }
            set { mNotifyWhenNoUpdatesAvailable = value; }
        }

        public string CustomCheckingForUpdatesText
        {
            get { return mCustomCheckingForUpdatesText; }
            set { mCustomCheckingForUpdatesText = value; }
        }

        public string CustomHeaderTextForUpdatesAvailableDialog
        {
            get { return mCustomHeaderTextForUpdatesAvailableDialog; }
            set { mCustomHeaderTextForUpdatesAvailableDialog = value; }
        }

        public string CustomSubHeaderTextForUpdatesAvailableForm
        {
            get { return mCustomSubHeaderTextForUpdatesAvailableForm; }
            set { mCustomSubHeaderTextForUpdatesAvailableForm = value; }
        }

        public string CustomHeaderTextForInstallUpdatesDialog
        {
            get { return mCustomHeaderTextForInstallUpdatesDialog; }
            set { mCustomHeaderTextForInstallUpdatesDialog = value; }
        }

        public string CustomSubHeaderTextForInstallUpdatesDialog
        {
            get { return mCustomSubHeaderTextForInstallUpdatesDialog; }
            set { mCustomSubHeaderTextForInstallUpdatesDialog = value; }
        }

        public string CustomSuccessHeaderTextForRecentUpdatesDialog
        {
            get { return mCustomSuccessHeaderTextForRecentUpdatesDialog; }
            set { mCustomSuccessHeaderTextForRecentUpdatesDialog = value; }
        }

        public bool SkipUpdatesAvailableConfirmation
        {
            get { return mSkipUpdatesAvailableConfirmation; }
            set { mSkipUpdatesAvailableConfirmation = value; }
        }

        public bool SkipSuccessConfirmation
        {
            get { return mSkipSuccessConfirmation; }
            set { mSkipSuccessConfirmation = value; }
        }

        public UpdateDialogResult UpdateDialogResult
        {
            get { return mUpdateDialogResult; }
            set { mUpdateDialogResult = value; }
        }

        public Uri CustomMessageUri
        {
            get { return mCustomMessageUri; }
            set { mCustomMessageUri = value; }
        }

        /// <summary>
        /// requires elevation
        /// </summary>
        public bool RequiresAdministrator
        {
            get { return mRequiresAdministrator; }
            set { mRequiresAdministrator = value; }
        }

        public bool InitiallyHidden { get; set; }

        /// <summary>
        /// If the update requires a process to exit, we can close it before displaying the install updates dialog.
        /// </summary>
        public int? ProcessToExitWhenUpdating { get; set; }

        /// <summary>
        /// Entries are keyed by componentId. An existing entry has its title, summary and
        /// release-notes flag overwritten in place and keeps any icon it already has. A missing
        /// entry is created and added.
        /// </summary>
        public void OverridePackageDisplayProperties(string componentId, string displayTitle, string summary, bool releaseNotesLinkVisible)
        {
            PackageDisplayProperty packageDisplayProperty = null;

            if (mPackageDisplayProperties.Contains(componentId))
            {
                packageDisplayProperty = mPackageDisplayProperties[componentId];
                packageDisplayProperty.Title = displayTitle;
                packageDisplayProperty.Summary = summary;
                packageDisplayProperty.ReleaseNotesLinkVisible = releaseNotesLinkVisible;
            }
            else
            {
                packageDisplayProperty = new PackageDisplayProperty(componentId, displayTitle, summary, releaseNotesLinkVisible);
                mPackageDisplayProperties.Add(packageDisplayProperty);
            }
        }

        public PackageDisplayProperties PackageDisplayProperties
        {
            get { return mPackageDisplayProperties; }
            set { mPackageDisplayProperties = value; }
        }

        /// <summary>
        /// Sets only the icon. An existing entry keeps its title and text, while a missing one is
        /// created through the icon-only constructor.
        /// </summary>
        public void SetDeliveryPackageIcon(string componentId, Icon icon)
        {
            PackageDisplayProperty packageDisplayProperty = null;

            if (mPackageDisplayProperties.Contains(componentId))
            {
                packageDisplayProperty = mPackageDisplayProperties[componentId];
                packageDisplayProperty.Icon = icon;
            }
            else
            {
                packageDisplayProperty = new PackageDisplayProperty(componentId, icon);
                mPackageDisplayProperties.Add(packageDisplayProperty);
            }
        }

        public event EventHandler<WebBrowserNavigatedEventArgs> CustomMessageNavigated;

        /// <summary>
        /// The handle arrives as Int64 and is wrapped in a Win32Window that serves as the event
        /// sender. With no subscribers, nothing happens.
        /// </summary>
        public void OnCustomMessageNavigated(Int64 ownerHandleInt64, Uri uri)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            EventHandler<WebBrowserNavigatedEventArgs> handler = CustomMessageNavigated;
            if (handler != null)
            {
                handler(new Win32Window(new IntPtr(ownerHandleInt64)), new WebBrowserNavigatedEventArgs(uri));
            }
        }

        public event EventHandler<CancelEventArgs> UpdateInitiating;

        /// <summary>
        /// Returns false when nobody subscribes. Otherwise every handler receives the same
        /// CancelEventArgs, so the returned Cancel is whatever value the last handler to run left
        /// there.
        /// </summary>
        public bool OnUpdateInitiating(Int64 ownerHandleInt64)
        {
            bool cancel = false;
            EventHandler<CancelEventArgs> handler = UpdateInitiating;
            if (handler != null)
            {
                CancelEventArgs cancelEventArgs = new CancelEventArgs();
                handler(new Win32Window(new IntPtr(ownerHandleInt64)), cancelEventArgs);
                cancel = cancelEventArgs.Cancel;
            }
            return cancel;
        }
    }
}
