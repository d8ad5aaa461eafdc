/*
 * Print scope passed to IPdfPrintService and IPrintManager, with Filing as the default value.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Print
{
    public enum PrintSelections
    {
        Filing,
        RecordsReturnOnly,
        RecordsKeyCalcs,
        RecordsAllCalcs,

        /// <summary>
        /// The selected-form scopes go with the formset id lists those print calls take.
        /// </summary>
        SelectedForms,
        SelectedFormsAndSupportingDetails,

        ActiveForm,
        IndividualForms,
        EFilePaperwork,

        PostmarkForm
    }
}
