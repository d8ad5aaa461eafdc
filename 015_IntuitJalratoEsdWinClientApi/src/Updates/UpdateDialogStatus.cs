namespace Intuit.Jalrato.Esd.WinClient.Api.Updates
{
    /// <summary>
    ///   Specifies the outcome of the update dialog.
    /// </summary>
    public enum UpdateDialogStatus
    {
        /// <summary>
        /// Cancel is zero, so a default value of this type reads as Cancel.
        /// </summary>
        Cancel = 0,
        NoUpdatesAvailable = 1,
        UpdatesAvailableButDeferred = 2,
        InstallInitiated = 3,
        InstallCompleted = 4
    }
}
