/*
 * Represents a publisher's notification as a delivery package, whose message fields are filled
 * through internal setters while the package is built and are read-only to other callers. Read
 * state is not kept on the object: IsRead, MarkAsRead and MarkAsUnread each pass this package to
 * DataAccessor, so IsRead reflects the store at the moment of the call.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Intuit.Jalrato.Esd.Core.Portable.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Content;

namespace Intuit.Jalrato.Esd.WinClient.Api.Notifications
{
    /// <summary>
    /// A message from the publisher to the users of the application; read state is kept per user
    /// or per machine (RecipientType).
    /// </summary>
    public class NotificationPackage : DeliveryPackage, INotification
    {
        public NotificationPackage()
        {
        }

        public NotificationRecipientType RecipientType { get; internal set; }
        public string To { get; private set; }
        public string From { get; private set; }
        public string Subject { get; private set; }
        public string Body { get; private set; }
        public NotificationImportance Importance { get; internal set; }
        public NotificationSensitivity Sensitivity { get; internal set; }

        internal void SetTo(string value) { To = value; }
        internal void SetFrom(string value) { From = value; }
        internal void SetSubject(string value) { Subject = value; }
        internal void SetBody(string value) { Body = value; }

        public void MarkAsRead()
        {
            DataAccessor.MarkAsRead(this);
        }

        /// <summary>
        /// Asks the store on every get, so two reads can differ if the package was marked in
        /// between.
        /// </summary>
        public bool IsRead
        {
            get { return DataAccessor.IsNotificationRead(this); }
        }

        public void MarkAsUnread()
        {
            DataAccessor.MarkAsUnread(this);
        }

        /// <summary>
        /// The client's store has no way to delete a notification.
        /// </summary>
        public void Delete()
        {
            throw new EsdNotImplementedException();
        }

        public override NameValueCollection ExtensionProperties
        {
            // Returns a new empty collection on every get, so anything added to it is not kept by
            // the package.
            get { return new NameValueCollection(); }
        }

        public override ReadOnlyCollection<string> DependentDeliveryPackageVersionIndependentIds
        {
            get { return new ReadOnlyCollection<string>(new string[0]); }
        }

        public override long DownloadedContentSizeInBytes
        {
            // Scales the full size by the download percentage in integer math, multiplying first
            // so precision is not lost: 1000 bytes at 33 percent gives 33000 / 100 = 330.
            get { return ContentSizeInBytes * PercentDownloadedContent / 100; }
        }
    }
}
