/*
 * Drives an import: it picks a start point, parses and imports against its ImportContext, fetches
 * responses from remote services, walks financial institution registry and document data, resolves
 * collisions with existing values, and connects to QuickBooks for business info. Several members
 * mirror IImportInterop but drop the context parameter and rely on the ImportContext property
 * instead.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Security;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public interface IImportService
    {
        void InitializeImport(bool updateFIInfo);

        void StartImport(ImportStartType importFrom);

        ParseResults ParseStream(string stream);

        ImportResults Import();

        ImportContext ImportContext { get; set; }

        XElement GetImportSourceInfo(ActiveGroupContext groupContext, string amount);

        string GetTXFAccountingSource(string file);

        IList<ImportSourceAccounts> ImportSourceAccountList { get; }

        OfxRequest GenerateOfxRequest();

        ImportStartType ImportStartingType { get; set; }

        void DeleteSource(ImportSourceAccounts sourceAccount);

        void DeleteImportable(int sourceIndex, int instanceIndex);

        ImportDetail GetImportableDetail(int ImportableListIndex);

        /// <summary>
        /// The request kind comes as an ImportRequestType. The SSN is passed as a SecureString
        /// rather than a plain string. recaptchaResponse is optional, so callers may leave it out.
        /// </summary>
        string GetResponse(ImportRequestType requestType, string request, string queryParameters, SecureString authSSN, string testUrl, string recaptchaResponse="");

        ImportDataAquisistionInfo GetDataAquisistionScreenData();

        bool InitializeFIImport(string fiRegistrySummaryResponse);

        /// <summary>
        /// Returns the detail response for one fiId as a string, while GetFIRegistryDetailInfo
        /// below needs only the fiId.
        /// </summary>
        string GetFIResgistryDetailResponse(string fiId);

        IList<FIRegistrySummaryInfo> GetFIRegistrySummaryInfoList();

        FIRegistrySummaryInfo GetFIRegistrySummaryInfo(string fiId);

        FIRegistryDetailInfo GetFIRegistryDetailInfo(string fiId);

        bool ShowDocAvailability();

        IList<FIDocAvailData> GetUnavailibleDocsList();

        IList<FIDocAvailData> GetDocsList(string fid);

        void SetImportStatus(string importStatus);

        bool ImportPDF(string fileName);

        void InitializeContext();

        bool InitializeMintImport(string tempFiInfo);

        string GetWritableImportPath();

        string ImportSummaryForm { get; set; }

        string ImportSummaryField { get; set; }

        bool CanDoQuickenImport();

        bool IsQuickenRunning();

        string GetQuickenDataFileName();

        bool InitializeQBImport(Service.Import.QuickBooks.ConnectorType connectorType);

        IQBConnector QBConnector { get; set; }

        /// <summary>
        /// The result is a QBConnectStatus, whose first value is Success, so a zero status means
        /// the connection succeeded.
        /// </summary>
        QBConnectStatus ConnectToQuickBooks(IQBConnector qbConnector, string companyFile);

        LeadByQBContext LeadByQBContext { get; }

        void ImportBusinessInfo();

        string QuickBooksFileName { get; set; }

        /// <summary>
        /// This property is set-only: the accounting basis can be assigned through this interface
        /// but not read back.
        /// </summary>
        AccountingMethod QBAccountingBasis { set; }

        /// <summary>
        /// Decides what to do with one imported field whose value collides with existingFieldValue.
        /// The table version below decides for a whole importable against a list of form or table
        /// names.
        /// </summary>
        CollisionResolution ManagedResolveFieldCollision(string importableDescription,
                                                         string importableAmount,
                                                         string valueDescription,
                                                         string importValue,
                                                         string existingFieldValue);

        CollisionResolution ManagedResolveTableCollision(string importableDescription,
                                                         string importableAmount,
                                                         IList<string> formOrTableNameList);

        IImportDebugConfiguration DebugConfiguration { get; }

        bool UseLeadByQuickBooks { get; set; }

        bool verifyPartnerSig(string path);

        string EINFromInterview { get; set; }

        string Import1099TypeFromInterview { get; set; }
    }
}
