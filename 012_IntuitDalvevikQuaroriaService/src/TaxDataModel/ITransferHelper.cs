namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using Intuit.Dalvevik.Quaroria.Service.Authentication;

    /// <summary>
    /// Defines the ITransferHelper interface.
    /// </summary>
    public interface ITransferHelper
    {
        /// <summary>
        /// Transfers the state return.
        /// </summary>
        /// <param name="context">The prior return file name.</param>
        /// <returns>Returns true if transfer was successful.</returns>
        bool TransferReturn(TransferTaxReturnProjectContext context);

        /// <summary>
        /// Gets the formset if for the taxDocument file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <param name="credentials">The current credentials.</param>
        /// <returns>Returns formsetId.</returns>
        string GetFormsetIDFromFile(string filename, AuthenticationCredentialsData credentials);

        /// <summary>
        /// Gets the TaxML from the document.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="documentIV">The document initialization vector.</param>
        /// <param name="documentKey">The document encryption key.</param>
        /// <returns>Returns the document TaxML.</returns>
        string GetTaxMlData(string fileName, byte[] documentIV, byte[] documentKey);
    }
}
