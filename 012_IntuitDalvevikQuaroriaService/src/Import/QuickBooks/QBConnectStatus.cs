/*
 * Connection outcomes returned by IQBConnector and IImportService. Success is 0 and is the
 * default, and every other value names an error.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public enum QBConnectStatus
    {
        Success,
        ErrorQBNotInstalled,
        ErrorCurrentVersionLowerThanMinSupported,
        ErrorCurrentVersionHigherThanMaxSupported,
        ErrorAnotherCompanyFileOpen,
        ErrorModalDialogBoxOpen,
        ErrorInvalidCertificate,
        ErrorCannotReadSynonymsFile,
        ErrorMultipleInstancesRunning,
        ErrorCannotConnect,
        ErrorUnknown
    }
}
