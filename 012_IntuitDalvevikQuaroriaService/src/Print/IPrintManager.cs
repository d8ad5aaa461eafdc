namespace Intuit.Dalvevik.Quaroria.Service.Print
{
    using System.Collections.Generic;
    using TaxDataModel;
    using Forms;

    /// <summary>
    /// <para>An interface for PrintManager class</para>
    /// <para>Requests in CsInterop go to this interface and this interface redirects the </para>
    /// <para>requests to PrintManager class</para>
    /// </summary>
    public interface IPrintManager
    {
        void Initialize();

        /// <summary>
        /// Each call adds one print-return flag, and PrintReturnFlagCount reports how many have
        /// been added.
        /// </summary>
        void AddPrintReturnFlag();

        int PrintReturnFlagCount { get; }

        void Release();

        /// <summary>
        /// Save and Print take the same selection, filing-only flag and formset list, so the same
        /// request can be routed either way.
        /// </summary>
        void ShowSaveWindow(PrintSelections selection, bool isFilingOnly = false, List<string> selectedFormsets = null);

        void ShowPrintWindow(PrintSelections selection, bool isFilingOnly = false, List<string> selectedFormsets = null);

        // Non Dialog path pdf view window
        void View(PrintSelections selection, List<string> selectedFormsets);

        void InterviewPrintControlHandler(int controlId, string buttonText);

        // effile print quick export
        void SaveEFilePaperwork();

        // Pairs with the above goes to save file option
        void PrintEFilePaperwork();

        // Pairs with the above goes to save file folder option for multi formset print on the final page
        void PrintEFilePaperwork(string formsetId);

        /// <summary>
        /// Returns whether printing should go on when the given formsets still have errors.
        /// </summary>
        bool ContinuePrintingWithErrors(List<string> formsetIds);

        void View(string pdfFileName);
    }
}
