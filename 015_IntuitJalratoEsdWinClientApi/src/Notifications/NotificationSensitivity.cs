namespace Intuit.Jalrato.Esd.WinClient.Api.Notifications
{
    /// <summary>
    ///   Specifies the sensitivity of a notification.
    /// </summary>
    public enum NotificationSensitivity
    {
        /// <summary>
        /// Explicit numbers keep each level's value fixed, independent of member order.
        /// </summary>
        Normal = 0,
        Confidential = 1
    }
}
