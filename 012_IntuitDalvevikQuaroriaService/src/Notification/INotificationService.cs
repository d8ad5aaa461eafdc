using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Notification
{
    public interface INotificationService
    {
        /// <summary>
        /// Returns the current list of messages.
        /// </summary>
        List<Message> Refresh();


        void Dismiss(Message dismissedNotification);
        

        /// <summary>
        /// Used by the download dialog to get the current message.
        /// </summary>
        List<Message> GetNotification();

        /// <summary>
        /// method to set the notification status to read.
        /// </summary>
        /// <param name="notification"></param>
        /// <returns></returns>
        bool ReadNotifications(Message notification);

        /// <summary>
        /// The count comes back as a string, not a number.
        /// </summary>
        string NewNotificationsCount();

    }
}
