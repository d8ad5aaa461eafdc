namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.UX
{
    /// <summary>
    ///   Specifies the kind of dialog to display.
    /// </summary>
    public enum UXDialogType
    {
        /// <summary>
        /// Explicit numbers keep each dialog type's value fixed, independent of member order.
        /// </summary>
        Update = 0,
        Setup = 1,
        RecentUpdateActivities = 2,
        AskUserCheckForUpdates = 3,
        ViewUpdateHistory = 4,
        RemindUserCheckForUpdates = 5
    }
}
