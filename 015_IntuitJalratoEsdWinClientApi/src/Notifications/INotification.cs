/*
 * Contract for a delivered notification: read-only addressing, text, importance and sensitivity,
 * plus methods that change its read state or delete it.
 */
namespace Intuit.Jalrato.Esd.WinClient.Api.Notifications
{
    /// <summary>
    ///   Describes a notification delivered to the client.
    /// </summary>
    public interface INotification
    {
        NotificationRecipientType RecipientType { get; }

        string To { get; }

        string From { get; }

        string Subject { get; }

        string Body { get; }

        NotificationImportance Importance { get; }

        NotificationSensitivity Sensitivity { get; }

        void MarkAsRead();

        bool IsRead { get; }

        void MarkAsUnread();

        void Delete();
    }
}
