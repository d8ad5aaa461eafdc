/*
 * Maps a return's status text to the icon path shown in the small-business file list by overriding
 * the base view model's icon lookup. Only the pending e-file status gets a visible icon, and the
 * known final or unfiled statuses share the blank image.
 */
using Intuit.Dalvevik.Quaroria.Persistence.Common;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Quaroria.Common;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Common;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Quaroria.Persistence.Common.Outbox;
using Intuit.Dalvevik.Quaroria.Kernel.Logging;
using System.Windows;
using Intuit.Dalvevik.Quaroria.Service.Analytics;
using Intuit.Dalvevik.Quaroria.Persistence.Tax;
using Intuit.Dalvevik.Quaroria.Persistence;
using Intuit.Dalvevik.Quaroria.Service.Navigation;
using Intuit.Dalvevik.Quaroria.UseCase.CreditReview.ReportGeneration;
using Intuit.Dalvevik.Quaroria.UseCase.CreditReview.Services;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Dialogs;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Dialogs.Common;


namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class FileListSmallBizBaseViewModel : FileListViewModel
    {
        /// <summary>
        /// Matching uses exact, case-sensitive string equality, so a status with different casing
        /// or extra spaces falls through to the last branch.
        /// </summary>
        public override string GetIconPath(string statusText)
        {
            string returnPath;
            if (statusText == "Return Accepted")
            {
                returnPath = FileListViewModel.BlankImagePath;
            }
            else if (statusText == "Return Rejected")
            {
                returnPath = FileListViewModel.BlankImagePath;
            }
            else if (statusText == "Check E-file Status Now")
            {
                // For example, "Check E-file Status Now" is the one text that returns
                // StatusPendingIcon.
                returnPath = FileListViewModel.StatusPendingIcon;
            }
            else if (statusText == "Return Printed for Filing")
            {
                returnPath = FileListViewModel.BlankImagePath;
            }
            else if (statusText == "Not Printed or E-filed" || string.IsNullOrEmpty(statusText))
            {
                // A null status passes the earlier == comparisons without throwing, lands here and
                // gets the blank image.
                returnPath = FileListViewModel.BlankImagePath;
            }
            else
            {
                // Unrecognised text yields an empty path rather than the blank image.
                returnPath = string.Empty;
            }
            return returnPath;
        }

    }

}
