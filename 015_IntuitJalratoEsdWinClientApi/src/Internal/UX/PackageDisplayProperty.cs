/*
 * Describes how one component is shown: title, summary, icon and whether its release-notes link is
 * visible. The icon is kept only as bytes, written by GetBytesFromIcon and turned back into an
 * Icon by GetIconFromBytes on every read, and Clone goes through the same two steps. Each fallible
 * member logs an exception, rethrows a BaseException unchanged and wraps any other exception in
 * GeneralException.
 */
namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.UX
{
    using Intuit.Jalrato.Esd.Client.Common.Utilities;
    using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;

    [Serializable]
    public class PackageDisplayProperty : ICloneable
    {
        private string mComponentId;
        private string mTitle;
        private string mSummary;
        private byte[] mIconBytes;
        /// <summary>
        /// Defaults to true; the icon-only constructor also passes true.
        /// </summary>
        private bool mReleaseNotesLinkVisible = true;

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

        private PackageDisplayProperty() { }

        public PackageDisplayProperty(string componentId, string title, string summary, bool releaseNotesLinkVisible)
            : this(componentId, title, summary, releaseNotesLinkVisible, null)
        {
        }

        public PackageDisplayProperty(string componentId, Icon icon)
            : this(componentId, null, null, true, icon)
        {
        }

        /// <summary>
        /// Title and summary are stored here without validation, so they may be null, as the
        /// icon-only constructor leaves them; only the Title setter checks its value.
        /// </summary>
        public PackageDisplayProperty(string componentId, string title, string summary, bool releaseNotesLinkVisible, Icon icon)
        {
            this.mComponentId = componentId;
            this.mTitle = title;
            this.mSummary = summary;
            this.mReleaseNotesLinkVisible = releaseNotesLinkVisible;
            this.mIconBytes = this.GetBytesFromIcon(icon); ;
        }

        /// <summary>
        /// A null icon maps to null bytes; otherwise the icon is saved into a memory stream and the
        /// stream's contents are kept.
        /// </summary>
        private byte[] GetBytesFromIcon(Icon icon)
        {
            try
            {
                if (icon == null) { return null; }
                byte[] iconBytes;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    icon.Save(memoryStream);
                    iconBytes = memoryStream.ToArray();
                }

                return iconBytes;
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// Converts through the Icon TypeConverter, producing a new Icon on each call, so two reads
        /// of Icon never return the same instance; null bytes give null.
        /// </summary>
        private Icon GetIconFromBytes(byte[] iconBytes)
        {
            try
            {
                if (iconBytes != null)
                {
                    TypeConverter iconConverter = TypeDescriptor.GetConverter(typeof(Icon));
                    Icon icon = (Icon)iconConverter.ConvertFrom(iconBytes);
                    return icon;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                throw new GeneralException(e.Message, e);
            }
        }

        public string ComponentId
        {
            get
            {
                return this.mComponentId;
            }
        }

        public string Title
        {
            get
            {
                return this.mTitle;
            }
            set
            {
                try
                {
                    this.SetTitle(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Internal path that runs the check without the public setter's logging and wrapping.
        /// </summary>
        internal void SetTitle(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "Title");
            this.mTitle = value;
        }

        public string Summary
        {
            get
            {
                return this.mSummary;
            }
            set
            {
                this.mSummary = value;
            }
        }

        public bool ReleaseNotesLinkVisible
        {
            get
            {
                return this.mReleaseNotesLinkVisible;
            }
            set
            {
                this.mReleaseNotesLinkVisible = value;
            }
        }
        
        public Icon Icon
        {
            get
            {
                return GetIconFromBytes(this.mIconBytes);
            }
            set
            {
                // Setting null clears the stored bytes, after which ContainsIcons on a holding
                // collection no longer counts this item.
                this.mIconBytes = GetBytesFromIcon(value);
            }
        }

        /// <summary>
        /// The icon goes from bytes to Icon and back to bytes in the new object's constructor, so
        /// the clone holds its own byte array.
        /// </summary>
        public PackageDisplayProperty Clone()
        {
            try
            {
                Icon icon = GetIconFromBytes(this.mIconBytes);

                PackageDisplayProperty clone = new PackageDisplayProperty(
                    this.mComponentId, 
                    this.mTitle, 
                    this.mSummary, 
                    this.mReleaseNotesLinkVisible, 
                    icon);
                
                return clone;
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                throw new GeneralException(e.Message, e);
            }
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
