namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public enum SynonymLookupOptions
    {
        /// <summary>
        /// The options after the first allow several matches, keyed on line id, account name or
        /// account type.
        /// </summary>
        SingleMatchBasedOnTaxLineID,     // Default option. Finds exactly one synonym matching Tax Line ID.
        AnyMatchBasedOnTaxLineID,
        AnyMatchBasedOnAccountName,
        AnyMatchBasedOnAccountType
    }
}
