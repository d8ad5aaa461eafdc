/*
 * Connects to a QuickBooks company and reads its accounts. CanConnect and Connect report their
 * outcome as a QBConnectStatus, and the chart-of-accounts, profit-and-loss and balance sheet
 * queries return lists of accounts. Accounts and TaxLineSynonymFinder are settable, so a caller
 * can supply the account list and the tax-line synonym lookup.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public interface IQBConnector
    {
        ConnectorType ConnectorType { get; }

        bool IsConnectionOpen { get; }

        QBConnectStatus CanConnect();

        CompanyInfo CurrentCompanyInfo { get; }

        string QBVersionInfo { get; }

        IList<Account> Accounts { get; set; }

        ITaxLineSynonymFinder TaxLineSynonymFinder { get; set; }

        QBConnectStatus Connect(string companyID);

        void Disconnect();

        QueryParams QBQueryParams { get; set; }

        List<CompanyInfo> GetCompanies();

        void LaunchQuickBooks();

        List<Account> GetChartOfAccounts();

        /// <summary>
        /// The profit-and-loss query covers a start and end date, while the balance sheet query
        /// uses a single as-of date; both take the accounting basis.
        /// </summary>
        List<Account> GetPAndLReportAccounts(System.DateTime startDate,
                                             System.DateTime endDate,
                                             AccountingMethod accountingMethod);

        List<Account> GetBalanceSheetReportAccounts(System.DateTime asOfDate,
                                                    AccountingMethod accountingMethod);

        bool CanUpdateTaxLines { get; }

        bool UpdateAccounts();

        bool WillImportBalanceSheet { get; set; }
    }
}
