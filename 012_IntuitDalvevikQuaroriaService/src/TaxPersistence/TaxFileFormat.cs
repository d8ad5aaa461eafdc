namespace Intuit.Dalvevik.Quaroria.Service.TaxPersistence
{
    /// <summary>
    /// Defines the TaxFileFormat enum.
    /// </summary>
    public enum TaxFileFormat
    {
        /// <summary>
        /// The legacy tax file format.
        /// </summary>
        LegacyTaxFile,

        /// <summary>
        /// The XML TaxFile format.
        /// </summary>
        TaxML,

        /// <summary>
        /// The New TaxContainer TaxFile format.
        /// </summary>
        TaxContainer,

        /// <summary>
        /// The Invalid TaxFile format.
        /// </summary>
        InvalidFormat
    }
}
