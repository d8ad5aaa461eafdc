namespace Intuit.Jalrato.Esd.WinClient.Api.Notifications
{
    /// <summary>
    ///   Specifies the importance of a notification.
    /// </summary>
    public enum NotificationImportance
    {
        /// <summary>
        /// Explicit numbers keep each level's value fixed, independent of member order.
        /// </summary>
        Low = 0,
        Normal = 1,
        High = 2
    }
}
