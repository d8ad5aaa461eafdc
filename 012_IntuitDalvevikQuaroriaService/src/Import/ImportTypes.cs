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

    public class LeadByQBContext
    {
    }
}
