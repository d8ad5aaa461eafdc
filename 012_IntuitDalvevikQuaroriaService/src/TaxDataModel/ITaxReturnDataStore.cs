namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System.Threading.Tasks;

    /// <summary>Defines the ITaxReturnDataStore interface.</summary>
    public interface ITaxReturnDataStore
    {
        /// <summary>Lists the tax returns asynchronous.</summary>
        /// <returns>Task{ListTaxReturnsResponse}.</returns>
        Task<ListTaxReturnsResponse> ListTaxReturnsAsync();

        /// <summary>Gets the tax return by given version asynchronous.</summary>
        /// <param name="taxReturnKey">Key (ModelId:VersionId) from the TaxReturnsInfo.</param>
        /// <returns>Task{GetTaxReturnResponse}.</returns>
        Task<GetTaxReturnResponse> GetTaxReturnAsync(string taxReturnKey);

        /// <summary>Creates the tax return asynchronous for a new document.</summary>
        /// <param name="taxReturnDocument">The tax return document.</param>
        /// <returns>The created tax return info with modelId and versionId.</returns>
        Task<TaxReturnInfo> CreateTaxReturnAsync(TaxReturnDocument taxReturnDocument);

        /// <summary>Saves the tax return asynchronous.</summary>
        /// <param name="taxReturnDocument">The tax return document.</param>
        /// <param name="skipVersion">Specifies whether to skip the given version.</param>
        /// <returns>The stored tax return document with possibly changed version.</returns>
        Task<SaveTaxReturnResponse> SaveTaxReturnAsync(TaxReturnDocument taxReturnDocument, string skipVersion);

        /// <summary>Deletes the tax return asynchronous.</summary>
        /// <param name="taxReturnKey">Key (ModelId:VersionId) from the TaxReturnsInfo.</param>
        /// <returns>Task{System.Boolean}.</returns>
        Task<bool> DeleteTaxReturnAsync(string taxReturnKey);
    }

    /// <summary>Defines the ListTaxReturnsResult enum.</summary>
    public enum ListTaxReturnsResult
    {
        /// <summary>Specifies the Success.</summary>
        Success,

        /// <summary>Specifies the NetworkError.</summary>
        NetworkError
    }
}
