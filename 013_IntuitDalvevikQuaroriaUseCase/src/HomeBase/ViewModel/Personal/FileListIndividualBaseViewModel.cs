/*
 * Maps the status text shown in a file list row to the matching icon path defined on
 * FileListViewModel.
 */
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Service.Reporter;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    public class FileListIndividualBaseViewModel : FileListViewModel
    {
        public override string GetIconPath(string statusText)
        {
            string iconPath = string.Empty;
            // Matching is exact and case-sensitive; any text not listed, such as "return
            // accepted", yields an empty path.
            switch (statusText)
            {
                case "Return Accepted":
                    iconPath = AcceptedIcon;
                    break;

                case "Return Rejected":
                    iconPath = RejectedIcon;
                    break;

                case "Check E-file Status Now":
                    iconPath = CheckEfileIcon;
                    break;

                case "Return Printed for Filing":
                    iconPath = PrintedForFilingIcon;
                    break;

                // A missing status, whether null or empty, gets the same icon as a return that was
                // never printed or e-filed.
                case "Not Printed or E-filed":
                case "":
                case null:
                    iconPath = NotPrintedOrEfiledIcon;
                    break;
            }
            return iconPath;
        }
    }
}
