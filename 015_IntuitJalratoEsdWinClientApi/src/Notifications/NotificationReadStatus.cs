namespace Intuit.Jalrato.Esd.WinClient.Api.Notifications
{
    /// <summary>
    ///   Specifies which notifications to select by read status.
    /// </summary>
    public enum NotificationReadStatus
    {
        /// <summary>
        /// Zero selects notifications regardless of read state.
        /// </summary>
        ReadOrUnread = 0,
        Unread = 1,
        Read = 2
    }
}
