/*
 * Passes import work to an IImportInterop engine and keeps the context that the engine works on.
 * The constructor links the engine back to this service and creates fresh contexts.
 * InitializeImport swaps in a new ImportContext and hands that same object to the engine, which
 * ImportPDF then fills by parsing and importing. ConnectToQuickBooks prepares the engine only
 * after a successful connection. The other settable properties just hold values for callers, and
 * many interface members throw NotSupportedException.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    using System;
    using System.Collections.Generic;
    using System.Security;
    using System.Xml.Linq;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;
    using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    /// <summary>
    /// The import service over the import engine (IImportInterop), to which it hands the current
    /// context: the accounting-product-led start (its context, and the connector that the home
    /// screen keeps here for the session), the connection to a company file, and last year's
    /// return from a PDF. Whether a new business return starts from the accounting product is the
    /// WntaConfiguration key "Intuit.Dalvevik.Quaroria.Service.Import.UseLeadByQuickBooks".
    /// </summary>
    public class ImportService : IImportService
    {
        /// <summary>
        /// Read from the WntaConfiguration section, with false as the default when the key is
        /// absent.
        /// </summary>
        private const string UseLeadByQuickBooksKey = "Intuit.Dalvevik.Quaroria.Service.Import.UseLeadByQuickBooks";

        /// <summary>
        /// The engine gets a back-reference to this service in the constructor, so it can reach the
        /// service's contexts and properties.
        /// </summary>
        private readonly IImportInterop interop;
        /// <summary>
        /// Null means no explicit choice has been made yet, so the getter falls back to
        /// configuration.
        /// </summary>
        private bool? useLeadByQuickBooks;

        public ImportService(IImportInterop interop)
        {
            // interop must not be null, because the next line sets a property on it.
            this.interop = interop;
            this.interop.ImportService = this;
            // Both contexts exist from construction, so ImportPDF has a context to fill even if
            // InitializeImport was never called.
            this.LeadByQBContext = new LeadByQBContext();
            this.ImportContext = new ImportContext();
        }

        public LeadByQBContext LeadByQBContext { get; private set; }

        /// <summary>
        /// A plain slot. ConnectToQuickBooks takes its connector as an argument and neither reads
        /// nor sets this property.
        /// </summary>
        public IQBConnector QBConnector { get; set; }

        public ImportContext ImportContext { get; set; }

        public bool UseLeadByQuickBooks
        {
            // Until the setter runs, configuration is read on every get. After UseLeadByQuickBooks
            // = false, the getter returns false even if the key says true. The setter takes a
            // non-null bool, so the configuration fallback can't be restored through it.
            get { return this.useLeadByQuickBooks ?? ConfigManager.GetBoolean(ConfigConst.WntaConfiguration, UseLeadByQuickBooksKey, false); }
            set { this.useLeadByQuickBooks = value; }
        }

        /// <summary>A new or opened return: the engine starts from a new context.</summary>
        public void InitializeImport(bool updateFIInfo)
        {
            // The new context discards whatever an earlier PDF parse left behind. The engine then
            // gets this very instance, so the service and the engine keep referring to the same
            // object.
            this.ImportContext = new ImportContext();
            this.interop.InitializeImportParameters(this.ImportContext);
        }

        /// <summary>Opens the company file; once it is open, the engine imports through the connector.</summary>
        public QBConnectStatus ConnectToQuickBooks(IQBConnector qbConnector, string companyFile)
        {
            // The status is passed back unchanged. On any status other than Success, the engine is
            // left as it was.
            QBConnectStatus status = qbConnector.Connect(companyFile);
            if (status == QBConnectStatus.Success)
            {
                // This runs only after Connect has succeeded, so the engine never starts an import
                // over an unopened company file.
                this.interop.InitializeQBImport(qbConnector);
            }

            return status;
        }

        /// <summary>Last year's return from a PDF: the engine reads the document, then imports what it found.</summary>
        public bool ImportPDF(string fileName)
        {
            // Parsing and importing share the current ImportContext. If ParseStream returns null,
            // Import is skipped and the result is false. Otherwise the result is true only when
            // Import returns ImportResults.Success.
            return this.interop.ParseStream(fileName, this.ImportContext) != null && this.interop.Import(this.ImportContext) == ImportResults.Success;
        }

        /// <summary>
        /// This and the following string properties only store what callers set; nothing in this
        /// class reads them.
        /// </summary>
        public ImportStartType ImportStartingType { get; set; }

        public string ImportSummaryForm { get; set; }

        public string ImportSummaryField { get; set; }

        public string QuickBooksFileName { get; set; }

        public string EINFromInterview { get; set; }

        public string Import1099TypeFromInterview { get; set; }

        /// <summary>
        /// From here on, the IImportService members throw NotSupportedException on any call,
        /// whether a get, a set or a method call.
        /// </summary>
        public AccountingMethod QBAccountingBasis
        {
            set { throw new NotSupportedException(); }
        }

        public IList<ImportSourceAccounts> ImportSourceAccountList
        {
            get { throw new NotSupportedException(); }
        }

        public IImportDebugConfiguration DebugConfiguration
        {
            get { throw new NotSupportedException(); }
        }

        public void StartImport(ImportStartType importFrom) { throw new NotSupportedException(); }

        public ParseResults ParseStream(string stream) { throw new NotSupportedException(); }

        public ImportResults Import() { throw new NotSupportedException(); }

        public XElement GetImportSourceInfo(ActiveGroupContext groupContext, string amount) { throw new NotSupportedException(); }

        public string GetTXFAccountingSource(string file) { throw new NotSupportedException(); }

        public OfxRequest GenerateOfxRequest() { throw new NotSupportedException(); }

        public void DeleteSource(ImportSourceAccounts sourceAccount) { throw new NotSupportedException(); }

        public void DeleteImportable(int sourceIndex, int instanceIndex) { throw new NotSupportedException(); }

        public ImportDetail GetImportableDetail(int ImportableListIndex) { throw new NotSupportedException(); }

        public string GetResponse(ImportRequestType requestType, string request, string queryParameters, SecureString authSSN, string testUrl, string recaptchaResponse = "") { throw new NotSupportedException(); }

        public ImportDataAquisistionInfo GetDataAquisistionScreenData() { throw new NotSupportedException(); }

        public bool InitializeFIImport(string fiRegistrySummaryResponse) { throw new NotSupportedException(); }

        public string GetFIResgistryDetailResponse(string fiId) { throw new NotSupportedException(); }

        public IList<FIRegistrySummaryInfo> GetFIRegistrySummaryInfoList() { throw new NotSupportedException(); }

        public FIRegistrySummaryInfo GetFIRegistrySummaryInfo(string fiId) { throw new NotSupportedException(); }

        public FIRegistryDetailInfo GetFIRegistryDetailInfo(string fiId) { throw new NotSupportedException(); }

        public bool ShowDocAvailability() { throw new NotSupportedException(); }

        public IList<FIDocAvailData> GetUnavailibleDocsList() { throw new NotSupportedException(); }

        public IList<FIDocAvailData> GetDocsList(string fid) { throw new NotSupportedException(); }

        public void SetImportStatus(string importStatus) { throw new NotSupportedException(); }

        public void InitializeContext() { throw new NotSupportedException(); }

        public bool InitializeMintImport(string tempFiInfo) { throw new NotSupportedException(); }

        public string GetWritableImportPath() { throw new NotSupportedException(); }

        public bool CanDoQuickenImport() { throw new NotSupportedException(); }

        public bool IsQuickenRunning() { throw new NotSupportedException(); }

        public string GetQuickenDataFileName() { throw new NotSupportedException(); }

        public bool InitializeQBImport(ConnectorType connectorType) { throw new NotSupportedException(); }

        public void ImportBusinessInfo() { throw new NotSupportedException(); }

        public CollisionResolution ManagedResolveFieldCollision(string importableDescription, string importableAmount, string valueDescription, string importValue, string existingFieldValue) { throw new NotSupportedException(); }

        public CollisionResolution ManagedResolveTableCollision(string importableDescription, string importableAmount, IList<string> formOrTableNameList) { throw new NotSupportedException(); }

        public bool verifyPartnerSig(string path) { throw new NotSupportedException(); }
    }
}
