/*
 * Carries the data a client-side dialog needs: application and component ids, display names, owner
 * window handle, process id, reporter and UX settings, and the dialog result. UXDialogData is
 * serializable and a MarshalByRefObject whose remoting lease never expires, and its copy
 * constructor duplicates the component ids and clones the UX settings. DialogResultChanged fires
 * on every DialogResult assignment. UXSetupDialogData adds a flag for hiding shared-download
 * settings and copies it after the base copy.
 */
namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.UX
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Security.Permissions;
    using System.Windows.Forms;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UXSetupDialogData : UXDialogData
    {
        private bool mSharedDownloadsSettingsHidden;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public UXSetupDialogData() { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public UXSetupDialogData(UXSetupDialogData dialogData)
            : base(dialogData)
        {
            // The base copy runs first, then the one extra flag.
            this.mSharedDownloadsSettingsHidden = dialogData.SharedDownloadsSettingsHidden;
        }

        public bool SharedDownloadsSettingsHidden
        {
            get
            {
                return this.mSharedDownloadsSettingsHidden;
            }
            set
            {
                this.mSharedDownloadsSettingsHidden = value;
            }
        }

    }

    [Serializable]
    public class UXDialogData : MarshalByRefObject
    {
        private string mApplicationId;
        /// <summary>
        /// Null until set; the copy constructor keeps null as null rather than making an empty
        /// collection.
        /// </summary>
        private StringCollection mComponentIds;
        private bool mExcludeApplication;
        private string mDisplayName;
        private string mShortDisplayName;
        private int mApplicationProcessId;
        private DialogResult mDialogResult;
        private ReporterSettingsDescriptor mReporterSettings;
        private UXSettingsDescriptor mUXSettings = null;
        private IntPtr mOwnerHandle = IntPtr.Zero;

        public UXDialogData()
        {
        }

        public UXDialogData(UXDialogData dialogData)
        {
            this.mApplicationId = dialogData.ApplicationId;

            // Component ids go into a new collection so later edits on either object stay
            // separate.
            if (dialogData.ComponentIds != null)
            {
                this.mComponentIds = new StringCollection();
                foreach (string packageId in dialogData.ComponentIds)
                {
                    this.mComponentIds.Add(packageId);
                }
            }
            this.mExcludeApplication = dialogData.ExcludeApplication;
            this.mApplicationProcessId = dialogData.ApplicationProcessId;
            // Assigned to the field, not the property, so no DialogResultChanged event fires
            // during copying; handlers attached to the source are not carried over either.
            this.mDialogResult = dialogData.DialogResult;
            this.mDisplayName = dialogData.DisplayName;
            this.mShortDisplayName = dialogData.ShortDisplayName;
            // ReporterSettings is assigned as is, without Clone, while UXSettings below is cloned
            // when present.
            this.mReporterSettings = dialogData.ReporterSettings;
            if (dialogData.UXSettings != null)
            {
                this.mUXSettings = (UXSettingsDescriptor)dialogData.UXSettings.Clone();
            }
            this.mOwnerHandle = new IntPtr(dialogData.OwnerHandleInt64);
        }

        public string ApplicationId
        {
            get
            {
                return this.mApplicationId;
            }
            set
            {
                this.mApplicationId = value;
            }
        }

        public StringCollection ComponentIds
        {
            get
            {
                return this.mComponentIds;
            }
            set
            {
                this.mComponentIds = value;
            }
        }

        public bool ExcludeApplication
        {
            get
            {
                return this.mExcludeApplication;
            }
            set
            {
                this.mExcludeApplication = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.mDisplayName;
            }
            set
            {
                this.mDisplayName = value;
            }
        }

        public string ShortDisplayName
        {
            get
            {
                return this.mShortDisplayName;
            }
            set
            {
                this.mShortDisplayName = value;
            }
        }

        public IntPtr OwnerHandle
        {
            get
            {
                return this.mOwnerHandle;
            }
            set
            {
                this.mOwnerHandle = value;
            }
        }

        /// <summary>
        /// Read-only 64-bit view of OwnerHandle; the copy constructor rebuilds the handle from it.
        /// </summary>
        public Int64 OwnerHandleInt64
        {
            get
            {
                return this.mOwnerHandle.ToInt64();
            }
        }

        public int ApplicationProcessId
        {
            get
            {
                return this.mApplicationProcessId;
            }
            set
            {
                this.mApplicationProcessId = value;
            }
        }

        public DialogResult DialogResult
        {
            get
            {
                return this.mDialogResult;
            }
            set
            {
                this.mDialogResult = value;
                // The event is raised on every assignment, even when the value is unchanged.
                this.OnDialogResultChanged(EventArgs.Empty);
            }
        }

        public event EventHandler DialogResultChanged;

        protected virtual void OnDialogResultChanged(EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null dereference.
            EventHandler eh = this.DialogResultChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        public ReporterSettingsDescriptor ReporterSettings
        {
            get
            {
                return this.mReporterSettings;
            }
            set
            {
                this.mReporterSettings = value;
            }
        }

        public UXSettingsDescriptor UXSettings
        {
            get
            {
                return mUXSettings;
            }
            set
            {
                this.mUXSettings = value;
            }
        }

        /// <summary>
        /// Returning null gives this remoted object an infinite lease, so it is not disconnected
        /// when a default lease would run out; the LinkDemand limits direct callers to code holding
        /// infrastructure permission.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
