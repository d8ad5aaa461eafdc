namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Specifies importance type of the update.
    /// </summary>
    public enum UpdateImportance
    {
        /// <summary>
        /// Critical update.
        /// </summary>
        Critical,

        /// <summary>
        /// Recomended update.
        /// </summary>
        Recommended,

        /// <summary>
        /// Optional update.
        /// </summary>
        Optional
    }
}
