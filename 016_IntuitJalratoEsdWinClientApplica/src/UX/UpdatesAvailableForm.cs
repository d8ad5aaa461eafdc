using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Lists the available updates, each checked; "Update now" closes with OK and UpdateNow, and
    /// AvailableUpdates then holds the checked ones. "Remind me later" puts startup offers off for
    /// a day. With skipConfirmation the form accepts at once.
    /// </summary>
    public class UpdatesAvailableForm : BaseForm
    {
        private readonly bool mSkipConfirmation;
        private readonly CheckedListBox mList;
        private readonly Button mRemindMeLater;
        private Collection<UpdatePackage> mUpdates = new Collection<UpdatePackage>();

        public UpdatesAvailableForm(bool skipConfirmation)
        {
            mSkipConfirmation = skipConfirmation;
            Message = "These updates are available:";
            mList = AddContent(new CheckedListBox { CheckOnClick = true });
            AddButton("Cancel", DialogResult.Cancel);
            mRemindMeLater = AddButton("Remind me later", DialogResult.OK);
            mRemindMeLater.Visible = false;
            mRemindMeLater.Click += (sender, e) =>
                new UpdateManagerModel(DialogData.ApplicationId).RemindMeLaterDate = DateTime.Now.AddDays(1);
            AddButton("Update now", DialogResult.OK).Click += (sender, e) => UpdateNow = true;
        }

        /// <summary>
        /// The updates offered; read back, the ones the user kept checked.
        /// </summary>
        public Collection<UpdatePackage> AvailableUpdates
        {
            get
            {
                var list = mList.Items.Count == 0 ? mUpdates : new Collection<UpdatePackage>(mUpdates.Where((update, i) => mList.GetItemChecked(i)).ToList());
                return list;
            }
            set
            {
                mUpdates = value;
                mList.Items.Clear();
                foreach (var update in value)
                    mList.Items.Add(Describe(update), true);
            }
        }

        public bool ShowRemindMeLaterOption
        {
            set { mRemindMeLater.Visible = value; }
        }

        public bool UpdateNow { get; private set; }

        /// <summary>
        /// True when an administrator must install the chosen updates and this user is none.
        /// </summary>
        public bool RequiresAdministratorToUpdate
        {
            get
            {
                var data = DialogData;
                return new UpdateManagerModel(data.ApplicationId, data.ComponentIds, data.ExcludeApplication).IsElevationRequiredToInstallUpdates(AvailableUpdates);
            }
        }

        public override void ApplySkin(UXDialogData dialogData)
        {
            base.ApplySkin(dialogData);
            var data = dialogData as UXUpdateDialogData;
            if (data != null && !string.IsNullOrEmpty(data.CustomHeaderTextForUpdatesAvailableDialog))
                Message = data.CustomHeaderTextForUpdatesAvailableDialog;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (mSkipConfirmation)
            {
                UpdateNow = true;
                Close(DialogResult.OK);
            }
        }

        /// <summary>
        /// The minimal form shows the list without check boxes.
        /// </summary>
        protected void HideCheckBoxes()
        {
            mList.Enabled = false;
        }
    }

    /// <summary>
    /// The available updates in the minimal theme: OK installs them all, Cancel defers them.
    /// </summary>
    public class UpdatesAvailableMinimalForm : UpdatesAvailableForm
    {
        public UpdatesAvailableMinimalForm(bool skipConfirmation)
            : base(skipConfirmation)
        {
            HideCheckBoxes();
        }
    }
}
