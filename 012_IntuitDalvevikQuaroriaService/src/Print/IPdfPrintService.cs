namespace Intuit.Dalvevik.Quaroria.Service.Print
{
    using System;
    using System.Collections.Generic;
    using TaxDataModel;

    /// <summary>
    /// Represents a service for printing PDF for the tax return
    /// </summary>
    public interface IPdfPrintService
    {
        void Initialize();

        void DeInitialize();

        void Refresh();

        void SetPrintForFilingFlag();

        List<K1PacketEntry> K1Packets { get; }
        string K1AttribValidationResult { get; }

        /// <summary>
        /// Per the comment at the end of the line, ActiveForm is the form used for selective
        /// printing.
        /// </summary>
        ContainerTemplate ActiveForm { get; } // used for Selective printing

        /// <summary>
        /// To Convert forms where mct codes is known to form set Ids
        /// </summary>
        /// <param name="mctCodes">list of mct codes</param>
        /// <returns>List of formsetIds</returns>
        List<string> GetFormSetIdsFromMcts(List<string> mctCodes);

        void DoCalculations();

        void PrepareForRequests();

        /// <summary>
        /// The list this returns can be passed back to the GeneratePdf overload that takes a
        /// PrintListContainer, so the print list is built only once.
        /// </summary>
        PrintListContainer GetPrintList(PrintSelections selection, List<string> formsetIds);

        void GeneratePdf(string fileName, PrintListContainer selectedList, PrintSelections selection);

        void GeneratePdf(string filename, PrintSelections selection);

        // Generating pdf for sleected formsets
        void GeneratePdf(string fileName, PrintSelections selection, List<string> formsetIds);

        // Single group - user has made a selection for form to be printed.
        // This is better be for group or just one form if user has made that
        // selection but its not there for the group which makes the decision to
        // print the group in a whole.
        void GeneratePdf(string fileName, List<string> formCopyAddresses);

        /// <summary>
        /// Generates the PDF tied to the interview print button with the given id.
        /// </summary>
        void GeneratePdfFromPrintButton(int buttonId, string pdfFileName);
    }
}
