using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.DeductionValuation
{
    /// <summary>
    /// The container module implements this handler and fills the context. The bool result reports
    /// whether retrieval succeeded.
    /// </summary>
    public delegate bool RetreiveValuationsHandler(ref DeductionsValuationContext context);

    /// <summary>
    /// Interface to access the deductions valuation service.
    /// </summary>
    public interface IDeductionsValuationInterface
    {
        /// <summary>
        /// Returns all the child data information for a given category
        /// </summary>
        /// <param name="categoryId"> parent category id </param>
        /// <returns> a collection of deductions data for a given category </returns>
        ICollection<DeductionValuationData> GetChildren(int categoryId);

        /// <summary>
        /// Search Deductions for token matches
        /// </summary>
        /// <param name="token"> The serach token </param>
        /// <returns> Returns search results of deductions which match the search token </returns>
        ICollection<DeductionValuationData> Lookup(string token);

        /// <summary>
        /// Returns the user data for the specified id
        /// </summary>
        /// <param name="refid"> data id </param>
        /// <returns> deductions data </returns>
        ICollection<DeductionsUserData> GetUserData(int refid);

        /// <summary>
        /// Updates user data with new information
        /// </summary>
        /// <param name="details"> updated information </param>
        /// <returns> true if update was successful; false otherwise </returns>
        bool UpdateDetails(ICollection<DeductionsUserData> details);

        /// <summary>
        /// Gets the Headertext for the filled table
        /// </summary>
        /// <param name="id"> ID associated with the table </param>
        /// <returns> Header text for the table </returns>
        string GetHeaderText(string id);

        /// <summary>
        /// Register Valuation retrieval handler for the deductions package( The container module will implement this callback)
        /// </summary>
        /// <param name="callback"> RetreiveValuations handler </param>
        void RegisterValuationRetrievalHandler(RetreiveValuationsHandler callback);
    }      
}
