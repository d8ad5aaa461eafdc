namespace Intuit.Dalvevik.Quaroria.UseCase
{
    /// <summary>
    /// Modes for the display framework
    /// </summary>
    public enum DisplayTaxReturnMode
    {
        /// <summary>
        /// Invalid Mode Type
        /// </summary>
        Invalid,

        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Interview view mode
        /// </summary>
        Interview,

        /// <summary>
        /// Forms view mode
        /// </summary>
        Forms,

        /// <summary>
        /// Split view mode
        /// </summary>
        Split
    }
}
