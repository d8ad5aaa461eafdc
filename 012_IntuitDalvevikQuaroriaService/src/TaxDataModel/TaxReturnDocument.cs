namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// This pairs return metadata with the return's TaxML text. Both start null.
    /// </summary>
    public class TaxReturnDocument
    {
        /// <summary>
        /// Gets/sets TaxReturnFormatItem
        /// </summary>
        public TaxReturnInfo TaxReturnInfo { get; set; }

        /// <summary>
        /// Gets/sets the TaxML Data
        /// </summary>
        public string TaxMLData { get; set; }
    }
}
