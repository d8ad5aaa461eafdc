/*
 * Plain data holders for QuickBooks import: query parameters, company details, accounts with their
 * tax lines, and synonym rows that map names and keywords to tax line ids. Account can point to
 * other accounts through RelatedAccounts, so accounts form a nested structure whose shape callers
 * decide. No member validates input, so any string or collection can be null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    /// <summary>
    /// Carries a date range, an accounting method and two split-order counters. Nothing here
    /// enforces StartDate &lt;= EndDate or NextSplitOrder &lt;= MaxSplitOrder.
    /// </summary>
    public class QueryParams
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public AccountingMethod AccountingMethod { get; set; }
        public int NextSplitOrder { get; set; }
        public int MaxSplitOrder { get; set; }
    }

    public class CompanyInfo
    {
        public string CompanyName { get; set; }
        public string FileName { get; set; }
        public string FileLocation { get; set; }
        public string FilePath { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// A DateTime property that is never assigned stays DateTime.MinValue.
        /// </summary>
        public DateTime LastModifiedDate { get; set; }
        public int FirstMonthIncomeTaxYear { get; set; }
        public string TaxForm { get; set; }
        public string CompanyLegalName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string EMail { get; set; }
        public string EIN { get; set; }
        public AccountingMethod AccountingBasis { get; set; }
    }

    public class Account
    {
        public string ListID { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public QBAccountType Type { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public double Amount { get; set; }
        public TaxLine TaxLine { get; set; }
        public bool TLAWasDoneInTurboTax { get; set; }
        public AccountSplitType PendingSplitType { get; set; }
        /// <summary>
        /// This list is not created here, so it stays null until a caller assigns it.
        /// </summary>
        public IList<Account> RelatedAccounts { get; set; }
        public int SplitOrder { get; set; }
    }

    public class TaxLine
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class TaxLineSynonymRow
    {
        public string Name { get; set; }
        public List<string> KeyWords { get; set; }
        public QBAccountType AccountType { get; set; }
        public IDictionary<string, int> TaxLineIDList { get; set; }
    }
}
