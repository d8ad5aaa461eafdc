/*
 * Serializable data classes that describe what a delivery package delivers: the files to download
 * with their sizes and signatures, update and installer details, localized notes and license
 * files, Windows Installer product and patch sets with a fallback, and a notification message.
 * They hold no logic. Each member is an auto-property with a public getter and setter, which is
 * what XmlSerializer needs to read and write them. Arrays and nested objects are left null until
 * they are set or read from XML.
 */
using System;

namespace Intuit.Jalrato.Esd.Core.Portable.Definitions
{
    /// <summary>
    /// The files of a package: where they are downloaded from and each one's size and signature.
    /// </summary>
    [Serializable]
    public class FileContentData
    {
        /// <summary>
        /// Shared by all FileReferences; MsiPatchMetaInfo.Narrow copies it unchanged into the
        /// narrowed content.
        /// </summary>
        public string ContentNetworkBaseUri { get; set; }
        /// <summary>
        /// Narrow filters this array by LocalPath and reads it without a null check, so narrowing
        /// throws when it is null.
        /// </summary>
        public FileReferenceData[] FileReferences { get; set; }
    }

    [Serializable]
    public class FileReferenceData
    {
        /// <summary>
        /// The key that applicable-file filtering compares, ignoring case, against installer and
        /// patch file names.
        /// </summary>
        public string LocalPath { get; set; }
        public long FileSize { get; set; }
        public SignatureData Signature { get; set; }
    }

    [Serializable]
    public class UpdateInfoData
    {
        public string UpdateType { get; set; }
        public string Importance { get; set; }
        public string OptionalUpdateSelectionType { get; set; }
    }

    [Serializable]
    public class InstallerInfoData
    {
        public LocalizedText[] Summary { get; set; }
        public LocalizedReleaseNotes[] ReleaseNotes { get; set; }
        public LocalizedEndUserLicenseAgreement[] EndUserLicenseAgreement { get; set; }
        public string RequiresComputerRestart { get; set; }
    }

    [Serializable]
    public class LocalizedReleaseNotes
    {
        public string Locale { get; set; }
        public string MainFile { get; set; }
        /// <summary>
        /// Release notes carry their own file list, separate from the package's FileContent.
        /// </summary>
        public FileContentData FileContent { get; set; }
    }

    [Serializable]
    public class LocalizedEndUserLicenseAgreement
    {
        public string Locale { get; set; }
        public string MainFile { get; set; }
        public FileContentData FileContent { get; set; }
    }

    [Serializable]
    public class MicrosoftInstallerSetData
    {
        public MicrosoftInstallerData[] MicrosoftInstallers { get; set; }
        public MicrosoftPatchData[] MicrosoftPatches { get; set; }
    }

    [Serializable]
    public class MicrosoftPatchSetData
    {
        public string CommandLineArgs { get; set; }
        public string PatchingModel { get; set; }
        public MicrosoftPatchData[] MicrosoftPatches { get; set; }
        public FallbackPatchData FallbackPatch { get; set; }
    }

    [Serializable]
    public class MicrosoftInstallerData
    {
        public string InstallerFileName { get; set; }
        public string ProductCode { get; set; }
        public string ProductVersion { get; set; }
        public string InstallCommandLineArgs { get; set; }
        public string ReinstallCommandLineArgs { get; set; }
    }

    [Serializable]
    public class MicrosoftPatchData
    {
        public string PatchFileName { get; set; }
        public string PatchXml { get; set; }
        public string CommandLineArgs { get; set; }
    }

    /// <summary>
    /// The full installer or single patch used when the patch set cannot be applied.
    /// </summary>
    [Serializable]
    public class FallbackPatchData
    {
        public MicrosoftInstallerData MicrosoftInstallerData { get; set; }
        public MicrosoftPatchData MicrosoftPatchData { get; set; }
    }

    [Serializable]
    public class NotificationData
    {
        public string To { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Importance { get; set; }
        public string Sensitivity { get; set; }
        public string RecipientType { get; set; }
    }
}
