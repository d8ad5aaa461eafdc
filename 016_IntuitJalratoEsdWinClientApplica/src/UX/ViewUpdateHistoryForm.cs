/*
 * On load, fills the shared activity list with the application's update history sorted by end
 * time, newest first, using RecentUpdatesForm's helpers.
 */
using System;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Lists every update activity of the application, the newest first.
    /// </summary>
    public class ViewUpdateHistoryForm : BaseForm
    {
        private readonly ListView mList;

        public ViewUpdateHistoryForm()
        {
            Message = "Update history:";
            mList = AddContent(RecentUpdatesForm.ActivityList());
            AddButton("Close", DialogResult.OK);
        }

        protected override string Caption
        {
            get { return "Update History"; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Uses the same GetUpdateHistory call with three nulls that InstallUpdatesForm uses
            // for its snapshots.
            var history = new UpdateManagerModel(DialogData.ApplicationId).GetUpdateHistory(null, null, null);
            RecentUpdatesForm.Fill(mList, RecentUpdatesForm.SortRecentUpdates(history));
        }
    }
}
