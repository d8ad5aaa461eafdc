/*
 * Read-mostly contract for a delivery package exposed to API callers. It covers identity and
 * version, publishing and download phases, locale-dependent text, a validity window, size and
 * progress figures, and events raised as a download progresses and completes. Only five members
 * have setters.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Intuit.Jalrato.Esd.WinClient.Api.Content
{
    /// <summary>
    ///   Describes a package of software content delivered to the client.
    /// </summary>
    public interface IDeliveryPackage
    {
        string UniqueId { get; }

        string VersionIndependentId { get; }

        string Domain { get; }

        string InternalName { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        DeliveryPackagePublishingPhase PublishingPhase { get; }

        /// <summary>
        /// ReadOnlyCollection stops callers from changing the list through this property.
        /// </summary>
        ReadOnlyCollection<CultureInfo> SupportedLocales { get; }

        string DefaultLocale { get; }

        CultureInfo CurrentLocale { get; set; }

        string DisplayTitle { get; }

        /// <summary>
        /// EditorBrowsableState.Never hides this member from editor code completion, but it remains
        /// callable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        string OverriddenDisplayTitle { get; set; }

        string Summary { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        string OverriddenSummary { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ReleaseNotesLinkVisible { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Icon Icon { get; set; }

        DateTime PublishDateTime { get; }

        /// <summary>
        /// Both bounds are nullable, so a package may lack either limit of its validity window.
        /// </summary>
        DateTime? ValidFromDateTime { get; }

        DateTime? ValidToDateTime { get; }

        DeliveryPackageDownloadPhase DownloadPhase { get; }

        NameValueCollection ExtensionProperties { get; }

        ReadOnlyCollection<string> DependentDeliveryPackageVersionIndependentIds { get; }

        long ContentSizeInBytes { get; }

        string DisplayableContentSize { get; }

        long DownloadedContentSizeInBytes { get; }

        string DisplayableDownloadedContentSize { get; }

        int PercentDownloadedContent { get; }

        TimeSpan EstimatedDownloadTime { get; }

        event EventHandler<DeliveryPackageDownloadProgressChangedEventArgs> DownloadProgressChanged;

        event EventHandler<DeliveryPackageDownloadCompletedEventArgs> DownloadCompleted;
    }
}
