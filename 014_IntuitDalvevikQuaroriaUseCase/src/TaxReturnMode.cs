namespace Intuit.Dalvevik.Quaroria.UseCase
{
    /// <summary>
    /// Interview mode enum
    /// </summary>
    public enum TaxReturnMode
    {
        /// <summary>
        /// Normal mode
        /// </summary>
        Normal,

        /// <summary>
        /// Amend mode
        /// </summary>
        Amend,

        /// <summary>
        /// Extend mode 
        /// </summary>
        Extend
    }
}
