namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// What was carried over from last year's return, shown after a transfer.
    /// </summary>
    public class TransferReportData
    {
        public TransferReportData()
        {
            this.TransferredItems = new System.Collections.Generic.List<string>();
        }

        /// <summary>The entries carried over, as the report lists them.</summary>
        public System.Collections.Generic.IList<string> TransferredItems { get; private set; }

        /// <summary>Whether nothing was carried over.</summary>
        public bool IsEmpty()
        {
            return this.TransferredItems.Count == 0;
        }
    }

    /// <summary>
    /// Last year's and this year's figures side by side.
    /// </summary>
    public class YearToYearComparisonData
    {
    }
}
