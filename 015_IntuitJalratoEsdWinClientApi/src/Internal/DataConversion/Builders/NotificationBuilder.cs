/*
 * Fills a NotificationPackage from the notification part of delivery package data. To, From and
 * Subject are copied as given, and the body's line endings are converted. Importance, sensitivity
 * and recipient type are each checked for null or empty and then parsed case-insensitively into
 * their enums.
 */
using System;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Notifications;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion.Builders
{
    internal class NotificationBuilder : DeliveryPackageBuilder<NotificationPackage>
    {
        #region Constructors
        internal NotificationBuilder()
        {
        }
        #endregion Constructors

        #region Helper Methods
        protected override void BuildDerivedPackageFromData(NotificationPackage package, DeliveryPackageData data)
        {
            BuildDerivedPackageFromNotificationData( package, data.Notification );
        }
        private static void BuildDerivedPackageFromNotificationData(NotificationPackage package, NotificationData data)
        {
            package.SetTo( data.To );
            package.SetFrom( data.From );

            package.SetSubject( data.Subject );

            // Every \n becomes \r\n, so text that already contains \r\n ends up with \r\r\n.
            string body = data.Body.Replace( "\n", "\r\n" );
            package.SetBody( body );

            // A value that passes this check but names no enum member still makes Enum.Parse throw
            // ArgumentException.
            ParamValidator.CheckIsNotNullOrEmptyString( data.Importance, "Importance" );
            package.Importance = (NotificationImportance)Enum.Parse( typeof( NotificationImportance ), data.Importance.ToString(), true );

            ParamValidator.CheckIsNotNullOrEmptyString( data.Sensitivity, "Sensitivity" );
            package.Sensitivity = (NotificationSensitivity)Enum.Parse( typeof( NotificationSensitivity ), data.Sensitivity.ToString(), true );

            ParamValidator.CheckIsNotNullOrEmptyString( data.RecipientType, "RecipientType" );
            package.RecipientType = (NotificationRecipientType)Enum.Parse( typeof( NotificationRecipientType ), data.RecipientType.ToString(), true );
        }
        #endregion Helper Methods
    }
}
