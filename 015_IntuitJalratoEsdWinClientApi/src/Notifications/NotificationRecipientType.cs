namespace Intuit.Jalrato.Esd.WinClient.Api.Notifications
{
    /// <summary>
    ///   Specifies whether a notification is for a user or for the machine.
    /// </summary>
    public enum NotificationRecipientType
    {
        /// <summary>
        /// Explicit numbers keep each recipient type's value fixed, independent of member order.
        /// </summary>
        PerUser = 0,
        PerMachine = 1
    }
}
