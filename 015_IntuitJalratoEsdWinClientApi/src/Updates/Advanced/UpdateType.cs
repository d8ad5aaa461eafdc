namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Specifies type of the update.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// Update is a service pack.
        /// </summary>
        ServicePack,

        /// <summary>
        /// Update is a HotFix.
        /// </summary>
        HotFix
    }
}
