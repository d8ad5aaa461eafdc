namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    ///   Specifies how updates are checked for, downloaded and installed.
    /// </summary>
    public enum AutomaticUpdateSetting
    {
        /// <summary>
        /// The numbers are ordered by how much happens automatically. ComponentSettings treats 3
        /// and 4 as the states whose jobs must be cancelled on downgrade.
        /// </summary>
        Disabled = 0,
        AskUserToCheck = 1,
        AutoCheck = 2,
        AutoDownload = 3,
        AutoInstall = 4
    }
}
