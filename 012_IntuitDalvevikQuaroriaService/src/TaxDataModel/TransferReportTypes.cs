namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// What was carried over from last year's return, shown after a transfer.
    /// </summary>
    public class TransferReportData
    {
    }

    /// <summary>
    /// Last year's and this year's figures side by side.
    /// </summary>
    public class YearToYearComparisonData
    {
    }
}
