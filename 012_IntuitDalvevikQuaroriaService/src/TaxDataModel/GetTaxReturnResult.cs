namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    // GetTaxReturnResult is used for data input control to help communication to UI layer
    // Please do not remove any items
    public enum GetTaxReturnResult
    {
        /// <summary>
        /// Items are not to be removed, because the UI layer depends on them.
        /// </summary>
        Success,        // No error
        NetworkError    // Data retrieved from network.  May have errors.
    }
}
