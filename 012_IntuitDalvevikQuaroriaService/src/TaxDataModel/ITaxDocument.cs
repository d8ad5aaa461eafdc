namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// Defines the ITaxDocument interface.
    /// </summary>
    public interface ITaxDocument
    {
        /// <summary>
        /// Loads the specified layout from a file.
        /// </summary>
        /// <param name="taxMLData">The running tax data returned from the server until 2018.</param>
        /// <param name="uuid">unique numeric.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool Load(string taxMLData, string uuid);

        /// <summary>
        /// Loads the specified layout from a file.
        /// </summary>
        /// <param name="taxMLData">The running tax data.</param>
        /// <param name="filename">The tax document file name.</param>
        /// <param name="documentIV">document initialization vector.</param>
        /// <param name="documentKey">document encryption key.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool TransferPriorYearDocument(string taxMLData, string filename, byte[] documentIV, byte[] documentKey);

        /// <summary>
        /// Loads the specified layout from a file.
        /// </summary>
        /// <param name="fileName">The file name being opened.</param>
        /// <param name="uuid">unique numeric.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool Open(string fileName, string uuid);

        /// <summary>
        /// Saves the layout to the specified file.
        /// </summary>
        /// <param name="fileName">File path to save.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool Save(string fileName);

        /// <summary>When implemented gets the current document in TaxML.</summary>
        /// <returns>The current document in TaxML.</returns>
        string GetTaxML();
    }
}
