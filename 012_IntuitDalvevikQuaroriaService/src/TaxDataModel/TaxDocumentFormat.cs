namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>Defines the TaxDocumentFormat enum.</summary>
    public enum TaxDocumentFormat
    {
        /// <summary>Specifies the TaxML format.</summary>
        TaxML,

        /// <summary>Specifies the PDF format.</summary>
        PDF,

        /// <summary>Specifies the Legacy format.</summary>
        Legacy
    }
}
