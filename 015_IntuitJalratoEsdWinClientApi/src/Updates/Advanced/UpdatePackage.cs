using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Content;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// An installable update: an installer package with its update information (type, importance,
    /// optional selection) as the server described it.
    /// </summary>
    public abstract class UpdatePackage : Installer, IUpdateInfo
    {
        internal UpdatePackage()
        {
        }

        internal UpdateInfoData UpdateInfo { get; set; }

        public UpdateType UpdateType
        {
            get { return (UpdateType)Enum.Parse(typeof(UpdateType), UpdateInfo.UpdateType, true); }
        }

        public UpdateImportance Importance
        {
            get { return (UpdateImportance)Enum.Parse(typeof(UpdateImportance), UpdateInfo.Importance, true); }
        }

        public OptionalUpdateSelectionType OptionalUpdateSelectionType
        {
            get
            {
                // Only optional updates carry a selection; the others are Default.
                return string.IsNullOrEmpty(UpdateInfo.OptionalUpdateSelectionType)
                    ? OptionalUpdateSelectionType.Default
                    : (OptionalUpdateSelectionType)Enum.Parse(typeof(OptionalUpdateSelectionType), UpdateInfo.OptionalUpdateSelectionType, true);
            }
        }

        /// <summary>
        /// Hides the update from the available updates until UnhideAllUpdates.
        /// </summary>
        public void Hide()
        {
            DataAccessor.HideUpdate(this);
        }

        public override NameValueCollection ExtensionProperties
        {
            get { return new NameValueCollection(); }
        }

        public override ReadOnlyCollection<string> DependentDeliveryPackageVersionIndependentIds
        {
            get { return new ReadOnlyCollection<string>(new string[0]); }
        }

        public override long DownloadedContentSizeInBytes
        {
            get { return ContentSizeInBytes * PercentDownloadedContent / 100; }
        }
    }
}
