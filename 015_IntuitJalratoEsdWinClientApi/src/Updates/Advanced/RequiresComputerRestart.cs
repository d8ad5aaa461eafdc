namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Predicts likelyhood of computer restart after update instalation has been completed.
    /// </summary>
    public enum RequiresComputerRestart
    {
        /// <summary>
        /// This update requires to restart computer upon instalation has been completed.
        /// </summary>
        Always,

        /// <summary>
        /// This update likely requres to restart computer upon instalation has been completed.
        /// </summary>
        Likely,

        /// <summary>
        /// This update maybe requres to restart computer upon instalation has been completed.
        /// </summary>
        Maybe,

        /// <summary>
        /// This update does not request computer restarting.
        /// </summary>
        Unlikely,

        /// <summary>
        /// Prevents restarting after instalation.
        /// </summary>
        Never
    }
}
