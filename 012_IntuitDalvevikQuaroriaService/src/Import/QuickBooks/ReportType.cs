namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    /// <summary>
    /// Report Type
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Selects profit and loss or balance sheet accounts.
        /// </summary>
        ProfitAndLossReport,
        BalanceSheetReport
    }
}
