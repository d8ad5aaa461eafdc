/*
 * On load, fills a four-column activity list from the activities given through RecentUpdates. If
 * none were given, it uses the model's recent activities sorted newest first. OK acknowledges the
 * recent activities through a new UpdateManagerModel. The static helpers are shared:
 * ViewUpdateHistoryForm builds and fills its list with them, and InstallUpdatesForm keys history
 * entries with PackageOf.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Lists update activities: those just made (IsCurrent) or, unless given, the recent ones not
    /// yet acknowledged. OK acknowledges them. With skipSuccessConfirmation the form closes at once.
    /// </summary>
    public class RecentUpdatesForm : BaseForm
    {
        private readonly bool mSkipSuccessConfirmation;
        private readonly ListView mList;
        /// <summary>
        /// Null unless set, in which case OnLoad asks the model instead. Activities that are given
        /// are shown in the order given, without sorting.
        /// </summary>
        private ReadOnlyCollection<UpdateActivity> mRecentUpdates;

        public RecentUpdatesForm(bool skipSuccessConfirmation)
        {
            mSkipSuccessConfirmation = skipSuccessConfirmation;
            Message = "Recent update activities:";
            mList = AddContent(ActivityList());
            // Acknowledging runs only in the button's click handler, so the immediate close with
            // skipSuccessConfirmation does not acknowledge anything.
            AddButton("OK", DialogResult.OK).Click += (sender, e) =>
                new UpdateManagerModel(DialogData.ApplicationId).AcknowledgeRecentUpdateActivities();
        }

        public bool IsCurrent { get; set; }

        public ReadOnlyCollection<UpdateActivity> RecentUpdates
        {
            set { mRecentUpdates = value; }
        }

        public override void ApplySkin(UXDialogData dialogData)
        {
            base.ApplySkin(dialogData);
            var data = dialogData as UXUpdateDialogData;
            // Only IsCurrent changes the header. A non-empty custom success text takes precedence
            // over the default text.
            if (IsCurrent)
                Message = data != null && !string.IsNullOrEmpty(data.CustomSuccessHeaderTextForRecentUpdatesDialog) ? data.CustomSuccessHeaderTextForRecentUpdatesDialog : "The updates are done:";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Fill(mList, mRecentUpdates ?? SortRecentUpdates(new UpdateManagerModel(DialogData.ApplicationId).RecentUpdateActivities));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Closes as soon as the form is shown, after OnLoad has already filled the list.
            if (mSkipSuccessConfirmation)
                Close(DialogResult.OK);
        }

        /// <summary>
        /// The newest activity first.
        /// </summary>
        public static ReadOnlyCollection<UpdateActivity> SortRecentUpdates(ReadOnlyCollection<UpdateActivity> activities)
        {
            // Sorts by end time, not start time. OrderByDescending is stable, so activities with
            // equal end times keep their input order.
            return new ReadOnlyCollection<UpdateActivity>(activities.OrderByDescending(a => a.EndDateTime).ToList());
        }

        /// <summary>
        /// A list of activities: update, activity, result, date.
        /// </summary>
        internal static ListView ActivityList()
        {
            var list = new ListView { View = View.Details, FullRowSelect = true };
            list.Columns.Add("Update", 200);
            list.Columns.Add("Activity", 80);
            list.Columns.Add("Result", 180);
            list.Columns.Add("Date", 120);
            return list;
        }

        /// <summary>
        /// The package of a download or install; a check for updates has none.
        /// </summary>
        internal static UpdatePackage PackageOf(UpdateActivity activity)
        {
            // Any other activity type gives null, so callers show an empty title and build a key
            // without a package id.
            return activity is InstallUpdateActivity || activity is DownloadUpdateActivity ? activity.UpdatePackage : null;
        }

        internal static void Fill(ListView list, ReadOnlyCollection<UpdateActivity> activities)
        {
            foreach (var activity in activities)
            {
                // Success is tested before cancel. An activity that is neither successful nor
                // cancelled shows "Failed: " followed by its error message.
                string result = activity.IsSuccessful ? "Succeeded" : activity.IsCancel ? "Canceled" : "Failed: " + activity.ErrorMessage;
                string kind = activity is InstallUpdateActivity ? "Install" : activity is DownloadUpdateActivity ? "Download" : "Check";
                var package = PackageOf(activity);
                string title = package == null ? string.Empty : package.DisplayTitle;
                // Items are appended without clearing the list first. The date uses the current
                // culture's "g" format, which is short date plus short time.
                list.Items.Add(new ListViewItem(new[] { title, kind, result, activity.EndDateTime.ToString("g") }));
            }
        }
    }
}
