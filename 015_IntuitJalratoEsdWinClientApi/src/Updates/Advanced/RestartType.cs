namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Defines restart type.
    /// </summary>
    public enum RestartType
    {
        /// <summary>
        /// No restarting.
        /// </summary>
        None,

        /// <summary>
        /// This update requests computer restarting.
        /// </summary>
        ComputerRestart,

        /// <summary>
        /// This update requests application restarting.
        /// </summary>
        ApplicationRestart
    }
}
