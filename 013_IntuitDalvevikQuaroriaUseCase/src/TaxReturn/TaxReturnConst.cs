/*
 * Holds string constants for the tax-return use case. Most are namespaced configuration or
 * resource keys; the rest are an XPath query, engine option names and two error messages. There is
 * no logic or state, only const values that are compiled into any code that uses them.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn
{
    public class TaxReturnConst
    {
        /// <summary>
        /// Key names are fully qualified with this namespace, so they cannot collide with keys
        /// defined elsewhere.
        /// </summary>
        public const string DefaultFileNamePattern = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.DefaultFileNamePattern";
        public const string FilterGroupTemplate = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.FilterGroupTemplate";
        public const string TransferReturnLiveCommunityTag = "TaxReturnTransfer";

        public const string FormsetIDEntryKey = "Intuit.Dalvevik.Quaroria.UseCase.HomeBase.FormsetIDEntry";

        /// <summary>
        /// These three keys share the Printing sub-prefix.
        /// </summary>
        public const string UseLegacyPrint = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.Printing.UseLegacy";
        public const string ForceF2PPrinting = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.Printing.ForceF2PPrinting";
        public const string FPSVerboseLogging = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.Printing.FPSVerboseLogging";

        /// <summary>
        /// Selects the FormSetID elements under the root FormSetIDList whose Key attribute equals
        /// 'W21099'.
        /// </summary>
        public const string XPathW21099 = "/FormSetIDList/FormSetID[@Key='W21099']";
        /// <summary>
        /// Dotted option names, unlike the namespaced keys above.
        /// </summary>
        public const string FormPathKey = "EngineOptions.FormPath1";
        public const string CachePathKey = "EngineOptions.CachePath";
        /// <summary>
        /// The text ends with "for key ", so it reads as a complete message only once a key name is
        /// appended.
        /// </summary>
        public const string FormsRelatedKeyError = "TurboTax cannot load the installed tax forms. There may be a permission issue on the " 
            + "perwin.ini file.  We cannot read a value for key ";
        /// <summary>
        /// Used for the case where the file cannot be read because another program holds a lock on
        /// it, as distinct from the key-read failure above.
        /// </summary>
        public const string FormsRelatedLockedPerwinError = "TurboTax cannot load the installed tax forms. We cannot read the "
            + "perwin.ini file because it is locked by another program.";

        // Transfer Script Config
        public const string TransferFilesXamlKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferFilesXamlKey";
        public const string TransferProgressXamlKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferProgressXamlKey";
        public const string TransferReportXamlKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferReportXamlKey";
        public const string TransferReportDataXamlKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferReportDataXamlKey";
        /// <summary>
        /// Two extension keys, a default one and one for W21099 transfers, so those transfers can
        /// be configured separately.
        /// </summary>
        public const string DefaultTransferExtensionKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.DefaultTransferExtension";
        public const string W21099TransferExtensionKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.W21099TransferExtension";
        public const string TransferPDFSupportKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferPDFSupportKey";
        public const string PDFImportScreenFileTransferExtensionKey = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.PDFImportScreenFileTransferExtension";


        //Metrics Config
        public const string LogInstallProfileMetricsEvent = "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.CaptureInstallProfileMetricsEvent";
    }
}
