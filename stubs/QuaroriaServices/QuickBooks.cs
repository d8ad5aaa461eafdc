// Stand-in for the accounting product's connector (its SDK can't be had): the product is not installed.
namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class QBConnector : IQBConnector
    {
        public QBConnector(ConnectorType type)
        {
            this.ConnectorType = type;
        }

        public ConnectorType ConnectorType { get; private set; }

        public bool IsConnectionOpen { get; set; }

        public CompanyInfo CurrentCompanyInfo { get; set; }

        public string QBVersionInfo { get; set; }

        public IList<Account> Accounts { get; set; }

        public ITaxLineSynonymFinder TaxLineSynonymFinder { get; set; }

        public QueryParams QBQueryParams { get; set; }

        public bool CanUpdateTaxLines { get; set; }

        public bool WillImportBalanceSheet { get; set; }

        /// <summary>
        /// Both connection checks report the product as not installed, and the account and company
        /// lists below come back empty, unlike the connector, which talks to the accounting product
        /// through its SDK.
        /// </summary>
        public QBConnectStatus CanConnect() { return QBConnectStatus.ErrorQBNotInstalled; }

        public QBConnectStatus Connect(string companyID) { return QBConnectStatus.ErrorQBNotInstalled; }

        public void Disconnect() { }

        public List<CompanyInfo> GetCompanies() { return new List<CompanyInfo>(); }

        public void LaunchQuickBooks() { }

        public List<Account> GetChartOfAccounts() { return new List<Account>(); }

        public List<Account> GetPAndLReportAccounts(System.DateTime startDate, System.DateTime endDate, AccountingMethod accountingMethod) { return new List<Account>(); }

        public List<Account> GetBalanceSheetReportAccounts(System.DateTime asOfDate, AccountingMethod accountingMethod) { return new List<Account>(); }

        public bool UpdateAccounts() { return false; }
    }

    public static class QBConnectorFactory
    {
        public static IQBConnector CreateConnector(ConnectorType type)
        {
            return new QBConnector(type);
        }
    }

    /// <summary>The versions of the accounting product that the import reads (none is installed).</summary>
    public static class Import
    {
        /// <summary>
        /// An empty version here, even where the product is installed.
        /// </summary>
        public static string QuickBooksVersion()
        {
            return string.Empty;
        }

        public static string GetMinimumSupportedQuickBooksVersion()
        {
            return Intuit.Dalvevik.Map.ConfigManager.GetString(Intuit.Dalvevik.Quaroria.Kernel.Config.ConfigConst.ProductAttributes, "Import.QuickBooks.MinimumVersion", string.Empty);
        }

        public static string GetMaximumSupportedQuickBooksVersion()
        {
            return Intuit.Dalvevik.Map.ConfigManager.GetString(Intuit.Dalvevik.Quaroria.Kernel.Config.ConfigConst.ProductAttributes, "Import.QuickBooks.MaximumVersion", string.Empty);
        }
    }
}
