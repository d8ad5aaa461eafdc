/*
 * Shows a diagnostic dialog or sends diagnostic files for a persisted tax return context.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    using TaxDataModel;

    /// <summary>
    /// An interface for Diagnostic service
    /// </summary>
    public interface IDiagnosticService
    {
        void showDialogForDiagnosticFeature(PersistTaxReturnProjectContext context);

        /// <summary>
        /// Returns a string, and the flag decides whether a sanitized file is also saved.
        /// </summary>
        string sendDiagnosticFilesToQuickBase(PersistTaxReturnProjectContext context, bool alsoSaveSanitizedFile);

        /// <summary>
        /// Takes raw tax and log file bytes and returns an int.
        /// </summary>
        int QBAddUsingFileContents(byte[] taxFileContents, byte[] logFileContents);
    }
}
