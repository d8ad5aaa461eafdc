using System;
using System.ComponentModel;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents a Microsoft update.</summary>
	public class MicrosoftPatchInfo
	{
		#region ===== private members =====

		/// <summary>Log object.</summary> 
		private static ApiLogger mLog = ApiLogger.GetInstance(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private string mPatchCode;
		private string mProductCode;
		private string mDisplayName;
		private DateTime mInstallDate;
		private string mPatchCacheFile;
		private Uri mMoreInfoUri;
		private bool mRemovable;
		#endregion

		#region ===== constructors =====

		/// <summary>MicrosoftPatchActivity constructor.</summary>
		/// <param name="productCode">Product code.</param>
		/// <param name="patchCode">Patch code.</param>
		/// <exception cref="ArgumentNullException"><paramref name="productCode"/> or <paramref name="patchCode"/> is <b>null</b> or an empty string.</exception>
		internal MicrosoftPatchInfo(string productCode, string patchCode)
			: base()
		{
			// Both codes are checked before Initialize runs, because every installer lookup uses
			// them as keys.
			ParamValidator.CheckIsNotNullOrEmptyString(productCode, "productCode");
			ParamValidator.CheckIsNotNullOrEmptyString(patchCode, "patchCode");

			this.mProductCode = productCode;
			this.mPatchCode = patchCode;

			Initialize();
		}
		#endregion

		#region ===== properties =====

		/// <summary>Gets the product code.</summary>
		/// <value>A GUID string formatted from the Win32 GUID_t struct.</value>
		public string ProductCode
		{
			get { return this.mProductCode; }
		}
		/// <summary>Gets the patch code.</summary>
		/// <value>A GUID string formatted from the Win32 GUID_t struct.</value>
		public string PatchCode
		{
			get { return this.mPatchCode; }
		}
		/// <summary>Gets the patch display name.</summary>
		public string DisplayName
		{
			get { return this.mDisplayName; }
		}
		/// <summary>Gets the patch install date.</summary>
		public DateTime InstallDate
		{
			get { return this.mInstallDate; }
		}
		/// <summary>path to cached file for this patch on the machine</summary>
		public string PatchCacheFile
		{
			get { return this.mPatchCacheFile; }
		}
		/// <summary>Gets the Url of MoreInfo webpage for service patch update.</summary>
		public Uri MoreInfoUri
		{
			get { return this.mMoreInfoUri; }
		}
		/// <summary>Is this patch removable from the machine?</summary>
		public bool IsRemovable
		{
			get { return this.mRemovable; }
		}
		#endregion

		#region ===== methods =====
		#region private instance
		/// <summary>Initialize this instance.</summary>
		private void Initialize()
		{
			// Each property is read from Windows Installer when the object is built, so the values
			// are a snapshot and are not refreshed later.
			MsiHelper.GetPatchProperty(this.mProductCode, this.mPatchCode, MsiHelper.InstallProperty.DisplayName, out this.mDisplayName);

			string dateString;
			MsiHelper.GetPatchProperty(this.mProductCode, this.mPatchCode, MsiHelper.InstallProperty.InstallDate, out dateString);
			// dateString is in the yyyyMMdd format
			if (dateString != null && dateString.Length >= 8)
			{
				try
				{
					string year = dateString.Substring(0, 4);
					// Assumes at least eight characters in yyyyMMdd form, for example "20140307" gives
					// 2014, 03, 07; a shorter, empty or impossible date is logged and leaves
					// InstallDate at its default value.
					string month = dateString.Substring(4, 2);
					string day = dateString.Substring(6, 2);
					this.mInstallDate = new DateTime(Convert.ToInt32(year, System.Globalization.NumberFormatInfo.InvariantInfo),
						Convert.ToInt32(month, System.Globalization.NumberFormatInfo.InvariantInfo), Convert.ToInt32(day, System.Globalization.NumberFormatInfo.InvariantInfo));
				}
				catch (Exception e)
				{
					mLog.Warning("Could not parse Microsoft patch 'InstallDate' property: '" + dateString + "'.", e);
				}
			}
			else
			{
				mLog.Warning("Could not parse Microsoft patch 'InstallDate' property: '" + dateString + "'.");
			}

			MsiHelper.GetPatchProperty(this.mProductCode, this.mPatchCode, MsiHelper.InstallProperty.LocalPackage, out this.mPatchCacheFile);

			string moreInfoUrl;
			MsiHelper.GetPatchProperty(this.mProductCode, this.mPatchCode, MsiHelper.InstallProperty.MoreInfoURL, out moreInfoUrl);
			// To avoid strict schemes defined within framework, we avoid the constructor if IsWellFormedUriString fails
			if (Uri.IsWellFormedUriString(moreInfoUrl, UriKind.Absolute))
			{
				// IsWellFormedUriString can accept strings that the Uri constructor still rejects,
				// so the constructor is guarded as well.
				try
				{
					this.mMoreInfoUri = new Uri(moreInfoUrl);
				}
				catch (Exception e)
				{
					// A bad link is logged and MoreInfoUri stays null; it never stops the patch
					// info from being built.
					mLog.Warning("Could not parse Microsoft patch 'MoreInfoUrl' property: '" + moreInfoUrl + "'.", e);
					// eat error
				}
			}
			else
			{
				mLog.Warning("Could not parse Microsoft patch 'MoreInfoUrl' property: '" + moreInfoUrl + "'.");
			}

			string sUninstallable;
			MsiHelper.GetPatchProperty(this.mProductCode, this.mPatchCode, MsiHelper.InstallProperty.Uninstallable, out sUninstallable);
			// Only the exact string "1" counts as removable; empty, null or any other value gives
			// false.
			this.mRemovable = sUninstallable == "1";
		}

		#endregion
		#endregion
	}
}
