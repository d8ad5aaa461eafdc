/*
 * Low-level import operations: setup from a database path and the configured sources, parsing
 * streams, running an import, building OFX requests, financial institution registry and document
 * lookups, and Mint, Quicken and QuickBooks setup. Many members take the ImportContext as an
 * explicit argument. The interface also holds an IImportService through a settable property.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;

namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public interface IImportInterop
    {
        void Initialize(string pipDatabasePath, IList<string> configuredImportSources);

        bool verifyPartnerSig(string path);

        Dictionary<string, string> GetSourceByType(ImportSourceType type, IList<string> importableList);

        string GetTXFAccountingSource(string file);

        ParseResults ParseStream(string data, ImportContext currentContext);

        ImportResults Import(ImportContext currentContext);

        void InitializeImportParameters(ImportContext currentContext);

        /// <summary>
        /// Returns an ObservableCollection, so a bound view is notified as the detail items change.
        /// </summary>
        ObservableCollection<ImportData> GetImportableDetail(int ImportableIndex);

        IList<ImportSourceAccounts> ImportSourceAccountList { get; }

        XElement GetImportSourceInfo(ActiveGroupContext groupContext, string amount);

        OfxRequest GenerateOfxRequest(ImportContext currentContext);

        void DeleteSource(ImportSourceAccounts sourceAccount);

        void DeleteImportable(int sourceIndex, int instanceIndex);

        ImportDataAquisistionInfo GetDataAquisistionScreenData(string sourceID);

        bool InitializeFIImport(string fiRegistrySummaryResponse);

        IList<FIRegistrySummaryInfo> GetFIRegistrySummaryInfoList(string fiRegistrySummaryResponse);

        /// <summary>
        /// Unlike the service's GetFIRegistryDetailInfo, this version takes the summary and detail
        /// responses as strings, so the caller supplies the raw responses.
        /// </summary>
        FIRegistryDetailInfo GetFIRegistryDetailInfo(string fiId, string fiRegistrySummaryResponse, string fiRegistryDetailResponse);

        bool ShowDocAvailability(ImportContext currentContext);

        IList<FIDocAvailData> GetUnavailibleDocsList(ImportContext currentContext);

        IList<FIDocAvailData> GetDocsList(string fid);

        bool InitializeMintImport(ImportContext currentContext, string tempFiInfo);

        IImportService ImportService { get; set; }

        string GetQuickenDataFileName();

        bool IsQuickenRunning();

        /// <summary>
        /// Takes an IQBConnector that is already built, whereas the service version takes a
        /// ConnectorType.
        /// </summary>
        bool InitializeQBImport(IQBConnector qbConnector);

        IList<BusinessInfoImportMapping> GetBusinessInfoImportMappings();
    }
}
