/*
 * Serializable data for a delivery package: its type, the target it is for, its internal name and
 * two-part version, its publishing and validity times as strings, its locales and titles, its
 * content files and its type-specific installer set, patch set or notification. GetUniqueId is the
 * only logic; it builds a key from the target and the version.
 */
using System;

namespace Intuit.Jalrato.Esd.Core.Portable.Definitions
{
    /// <summary>
    /// A delivery package as the message server describes it; stored as XML (see
    /// Portable.Xml.XmlSerializer) and turned into the API's package objects by the client.
    /// </summary>
    [Serializable]
    public class DeliveryPackageData
    {
        /// <summary>
        /// The enum's three values line up with the three type-specific members
        /// MicrosoftInstallerSet, MicrosoftPatchSet and Notification.
        /// </summary>
        public DeliveryPackageType DeliveryPackageType { get; set; }
        public DeliveryTargetData DeliveryTarget { get; set; }
        public string Domain { get; set; }
        public string InternalName { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public string MinimumSupportedClientVersion { get; set; }
        public string PublishingPhase { get; set; }
        /// <summary>
        /// All three times are kept as strings; nothing here parses or checks them.
        /// </summary>
        public string PublishDateTime { get; set; }
        public string ValidFromDateTime { get; set; }
        public string ValidToDateTime { get; set; }
        public string DefaultLocale { get; set; }
        public string[] SupportedLocales { get; set; }
        public LocalizedText[] DisplayTitle { get; set; }
        public FileContentData FileContent { get; set; }
        public UpdateInfoData UpdateInfo { get; set; }
        public InstallerInfoData InstallerInfo { get; set; }
        public MicrosoftInstallerSetData MicrosoftInstallerSet { get; set; }
        public MicrosoftPatchSetData MicrosoftPatchSet { get; set; }
        public NotificationData Notification { get; set; }

        /// <summary>
        /// The same id as the API's DeliveryPackage.GetUniqueId: target, internal name and version
        /// joined by '~'.
        /// </summary>
        public string GetUniqueId()
        {
            // Joins eight values with '~', target first; for example domain D, parent P, name N,
            // version 1.0, platform W, internal name Pkg and version 3.2 give
            // "D~P~N~1.0~W~Pkg~3~2". It throws NullReferenceException when DeliveryTarget is null,
            // and a null string field becomes empty text.
            return DeliveryTarget.Domain + "~" + DeliveryTarget.ParentName + "~" + DeliveryTarget.Name + "~" + DeliveryTarget.Version + "~" + DeliveryTarget.Platform + "~" +
                InternalName + "~" + MajorVersion + "~" + MinorVersion;
        }
    }

    /// <summary>
    /// XmlSerializer writes enum values by name, so renaming a member changes the stored XML and
    /// breaks reading older data.
    /// </summary>
    public enum DeliveryPackageType
    {
        MicrosoftInstallerSetUpdatePackage,
        MicrosoftPatchSetUpdatePackage,
        NotificationPackage
    }

    [Serializable]
    public class DeliveryTargetData
    {
        public string Domain { get; set; }
        public string ParentName { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Platform { get; set; }
    }

    [Serializable]
    public class LocalizedText
    {
        public string Locale { get; set; }
        public string Text { get; set; }
    }
}
