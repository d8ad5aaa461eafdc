// Stand-in for the import engine (it reads bank, accounting and PDF documents into the return; it can't be had): it reads
// no document, so an import finds nothing; it takes the accounting product's connection once a company file is open.
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;
    using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    public class ImportInterop : IImportInterop
    {
        public IImportService ImportService { get; set; }

        public IList<ImportSourceAccounts> ImportSourceAccountList { get; } = new List<ImportSourceAccounts>();

        public void InitializeImportParameters(ImportContext currentContext) { }

        /// <summary>
        /// In this stub the result only mirrors the connector's IsConnectionOpen flag and sets up
        /// no import, where the import engine reads the accounting product's data through that
        /// connection.
        /// </summary>
        public bool InitializeQBImport(IQBConnector qbConnector) { return qbConnector.IsConnectionOpen; }

        public ParseResults ParseStream(string data, ImportContext currentContext) { return null; }

        /// <summary>
        /// Every import fails here and no document is read, unlike the import engine, which reads
        /// documents into the return.
        /// </summary>
        public ImportResults Import(ImportContext currentContext) { return ImportResults.Failed; }

        public void Initialize(string pipDatabasePath, IList<string> configuredImportSources) { }

        public bool verifyPartnerSig(string path) { return false; }

        public Dictionary<string, string> GetSourceByType(ImportSourceType type, IList<string> importableList) { return new Dictionary<string, string>(); }

        public string GetTXFAccountingSource(string file) { return string.Empty; }

        public ObservableCollection<ImportData> GetImportableDetail(int ImportableIndex) { return new ObservableCollection<ImportData>(); }

        public XElement GetImportSourceInfo(ActiveGroupContext groupContext, string amount) { return null; }

        public OfxRequest GenerateOfxRequest(ImportContext currentContext) { return null; }

        public void DeleteSource(ImportSourceAccounts sourceAccount) { }

        public void DeleteImportable(int sourceIndex, int instanceIndex) { }

        public ImportDataAquisistionInfo GetDataAquisistionScreenData(string sourceID) { return null; }

        public bool InitializeFIImport(string fiRegistrySummaryResponse) { return false; }

        public IList<FIRegistrySummaryInfo> GetFIRegistrySummaryInfoList(string fiRegistrySummaryResponse) { return new List<FIRegistrySummaryInfo>(); }

        public FIRegistryDetailInfo GetFIRegistryDetailInfo(string fiId, string fiRegistrySummaryResponse, string fiRegistryDetailResponse) { return null; }

        public bool ShowDocAvailability(ImportContext currentContext) { return false; }

        public IList<FIDocAvailData> GetUnavailibleDocsList(ImportContext currentContext) { return new List<FIDocAvailData>(); }

        public IList<FIDocAvailData> GetDocsList(string fid) { return new List<FIDocAvailData>(); }

        public bool InitializeMintImport(ImportContext currentContext, string tempFiInfo) { return false; }

        public string GetQuickenDataFileName() { return string.Empty; }

        public bool IsQuickenRunning() { return false; }

        public IList<BusinessInfoImportMapping> GetBusinessInfoImportMappings() { return new List<BusinessInfoImportMapping>(); }
    }
}
