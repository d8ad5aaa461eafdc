namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Defines searching filter.
    /// </summary>
    public enum OptionalUpdateSelectionType
    {
        /// <summary>
        /// Criteria is not applicable.
        /// </summary>
        Default,

        /// <summary>
        /// Defualt installed optional updates.
        /// </summary>
        Selected,

        /// <summary>
        /// Default not installed optional updates.
        /// </summary>
        NotSelected
    }
}
