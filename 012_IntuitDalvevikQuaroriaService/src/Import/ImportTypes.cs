namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    // Import data types named by this part's interfaces and not held in it.

    public class ImportContext
    {
    }

    public class ImportData
    {
    }

    public class ImportDetail
    {
    }

    public class ImportSourceAccounts
    {
    }

    public class ImportDataAquisistionInfo
    {
    }

    public class OfxRequest
    {
    }

    public class ParseResults
    {
    }

    public class FIRegistrySummaryInfo
    {
    }

    public class FIRegistryDetailInfo
    {
    }

    public class FIDocAvailData
    {
    }

    public class BusinessInfoImportMapping
    {
    }

    /// <summary>
    /// What the accounting-product-led start (the home screen's small business path) has gathered.
    /// </summary>
    public class LeadByQBContext
    {
        /// <summary>Whether to import the business details from the accounting company file.</summary>
        public bool ImportBizInfoFromQB { get; set; }

        /// <summary>Whether last year's return is to be transferred.</summary>
        public bool TransferLastYearReturn { get; set; }

        /// <summary>The screens shown, separated by ';'.</summary>
        public string ScreensVisited { get; set; }

        public QuickBooks.CompanyInfo SelectedCompanyInfo { get; set; }

        public LastYearTaxFileInfo SelectedLastYearTaxFileInfo { get; set; }

        /// <summary>Forgets all, for a new start.</summary>
        public void Reset()
        {
            this.ImportBizInfoFromQB = false;
            this.TransferLastYearReturn = false;
            this.ScreensVisited = null;
            this.SelectedCompanyInfo = null;
            this.SelectedLastYearTaxFileInfo = null;
        }
    }

    /// <summary>
    /// Last year's return file chosen for the transfer, with the credentials that open it.
    /// </summary>
    public class LastYearTaxFileInfo
    {
        public string FileName { get; set; }

        public Authentication.AuthenticationCredentialsData Credentials { get; set; }
    }
}
