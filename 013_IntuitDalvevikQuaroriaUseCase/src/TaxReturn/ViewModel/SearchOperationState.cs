namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel
{
    /// <summary>
    /// Result of a search for a resumable return.
    /// </summary>
    public enum TaxFileSearchResults
    {
        /// <summary>
        /// Searching.  Nothing found yet.
        /// </summary>
        SearchingNoFilesFound,
        /// <summary>
        /// The search found one or more returns.
        /// </summary>
        FilesFound,
        /// <summary>
        /// The search is complete and nothing has been found.
        /// </summary>
        SearchEndedNoFilesFound
    }

    /// <summary>
    /// Indicates whether or not a search process has ended.
    /// </summary>
    public enum SearchOperationState
    {
        /// <summary>
        /// Searching.
        /// </summary>
        Searching,
        /// <summary>
        /// The search has finished.
        /// (Does NOT reflect whether or not a resumable return was found.)
        /// </summary>
        Ended
    }
}
