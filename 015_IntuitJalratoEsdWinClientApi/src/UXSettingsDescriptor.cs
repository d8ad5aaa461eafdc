using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using System.Xml;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
  /// <summary>
  /// Includes properties that specify the UI of the downloader installer.
  /// </summary>
  /// <include file="../Doc/Api.xml" path="Doc/Member[@name='UXSettingsDescriptor.ClassRemarks']/*" />
  [Serializable]
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
    Justification = "Number of specifiable UI properties: plans for even larger number in the future")]
  public class UXSettingsDescriptor : ICloneable
  {
    private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

    private string mAppIconLocation;
    private UXTheme? mTheme;
    private string mBackgroundColor;
    private string mBackgroundImageLocation;
    private ImageLayout? mBackgroundImageLayout;
    private string mBannerImageLocation;
    private FlatStyle? mBaseFlatStyle;
    private string mBaseFontFamilyName;
    private float? mBaseFontSizeInPoints;
    private string mForegroundColor;
    private AutomaticUpdateSetting? mRecommendedAutomaticUpdateSetting;
    private Uri mUpdateWebsiteUri;
    private bool mUpdatesByMailSupported;
    private Uri mPrivacyStatementUri;
    private Uri mCustomerSupportWebsiteUri;
    private string mCustomerSupportPhoneNumber;
    private string mUpdatesByMailPhoneNumber;
    private AutomaticUpdateSetting[] mSupportedAutomaticUpdateSettings;
    private string mHighlightColor;
    private int? mMaxDaysBetweenServerChecks;

    private static string sEsdVersion = null;

    /// <summary>
    /// Specifies predefined UI themes.
    /// </summary>
    public enum UXTheme
    {
      /// <summary>
      /// A DXM theme.
      /// </summary>
      Default = 0,

      /// <summary>
      /// A minimalistic DXM theme.
      /// </summary>
      Minimal,
    }

    /// <summary>
    /// Initializes an instance of the <see cref="UXSettingsDescriptor"/> class.
    /// </summary>
    public UXSettingsDescriptor()
    {
    }

    /// <summary>
    /// Gets or sets the location (local disk file path or remote HTTP URL) of the icon to use for the title bar of the UXDialog.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Specify null or empty to use the default setting.
    /// </para>
    /// <para>
    /// The icon has to be a 32bit RGBA *.ico file.
    /// </para>
    /// </remarks>
    /// <exception cref="System.ArgumentException"><c>AppIconLocation</c> is not a valid icon file.</exception>
    public string AppIconLocation
    {
      get
      {
        return mAppIconLocation;
      }
      set
      {
        // Every validating setter follows this pattern: log the call, delegate to the internal Set
        // method, and on failure log the error and rethrow. Exceptions that are not BaseException
        // are wrapped in GeneralException, so public callers see only that family while the
        // original stays available as the inner exception.
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetAppIconLocation(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    /// <summary>
    /// The internal Set methods hold the validation without the logging and wrapping of the public
    /// setters. An empty string is treated the same as null, meaning "use the default", so the
    /// stored value is never "".
    /// </summary>
    internal void SetAppIconLocation(string value)
    {
      if (value == "")
      {
        value = null;
      }

      if (value != null)
      {
        // The location is qualified before it is checked, so the icon is loaded from the same
        // resolved location that gets stored and later returned by the getter.
        value = ResourceManager.QualifyLocation(value);

        // Validation loads the icon and disposes it at once. The load only proves the file is
        // readable as an icon and may need disk or network access.
        CheckIsIcon(value, "AppIconLocation");
      }

      mAppIconLocation = value;
    }

    /// <summary>
    /// Gets or sets the predefined UI theme to use.
    /// </summary>
    /// <value>
    /// The default value is null, and in this case the theme will behave as if <code>UXTheme.Default</code> were set.
    /// </value>
    /// <remarks>
    /// Setting <code>UXTheme.Minimal</code> will display a simple progress bar, along with an explanatory label.
    /// </remarks>
    public UXTheme? Theme
    {
      get
      {
        mLog.Method(MethodBase.GetCurrentMethod());

        return mTheme;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetTheme(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetTheme(UXTheme? theme)
    {
      if (theme != null)
      {
        ParamValidator.CheckIsValidEnum(theme.Value, "Theme");
      }

      mTheme = theme;
    }

    /// <summary>
    /// Gets or sets the background color of the UXDialog, specified as an HTML color (#RGB or #ARGB), or null or empty to use the default setting.
    /// </summary>
    /// <exception cref="System.ArgumentException"><c>BackgroundColor</c> is not a valid HTML color.</exception>
    public string BackgroundColor
    {
      get
      {
        return mBackgroundColor;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetBackgroundColor(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetBackgroundColor(string value)
    {
      if (value == "")
      {
        value = null;
      }

      if (value != null)
      {
        CheckIsHtmlColor(value, "BackgroundColor");
      }

      mBackgroundColor = value;
    }

    /// <summary>
    /// Gets or sets the location (local disk file path or remote HTTP URL) of the background image of the UXDialog, or null or empty to use the default setting.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Both relative and absolute URIs are supported; in the former case, the URI is assumed to be relative to the directory containing the ESD executable.
    /// </para>
    /// <para>
    /// Some common image formats are supported (e.g. PNG, JPEG, GIF).
    /// </para>
    /// </remarks>
    /// <exception cref="System.ArgumentException"><c>BackgroundImageLocation</c> is not a valid image file.</exception>
    public string BackgroundImageLocation
    {
      get
      {
        return mBackgroundImageLocation;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetBackgroundImageLocation(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetBackgroundImageLocation(string value)
    {
      if (value == "")
      {
        value = null;
      }

      if (value != null)
      {
        value = ResourceManager.QualifyLocation(value);

        CheckIsImage(value, "BackgroundImageLocation");
      }

      mBackgroundImageLocation = value;
    }

    /// <summary>
    /// Gets or sets the layout mode of the UXDialog background image.
    /// </summary>
    /// <value>
    /// The default value is null, and in this case the background image layout depends on the theme.
    /// </value>
    /// <remarks>
    /// Currently only the layout modes in the table below are supported.
    /// </remarks>
    /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Thrown when the enum value specified for <c>BackgroundImageLayout</c> is unknown to the API.</exception>
    /// <exception cref="System.ArgumentException"><c>BackgroundImageLayout</c> is set to <c>ImageLayout.Tile</c>, which is presently not supported.</exception>
    public ImageLayout? BackgroundImageLayout
    {
      get
      {
        return mBackgroundImageLayout;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetBackgroundImageLayout(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetBackgroundImageLayout(ImageLayout? value)
    {
      if (value != null)
      {
        ParamValidator.CheckIsValidEnum(value.Value, "BackgroundImageLayout");
      }

      // Tile passes the enum check but is rejected separately, since the enum validator alone
      // would accept it.
      if (value != null && value.Value == ImageLayout.Tile)
      {
        throw new ArgumentException("ImageLayout.Tile is not supported.", "BackgroundImageLayout");
      }

      mBackgroundImageLayout = value;
    }

    /// <summary>
    /// Gets or sets the location (local disk file path or remote HTTP URL) of an optional banner image that is overlayed above the background and will be visible even after the background image is set by a patch (even if <c>BackgroundImageLocation</c> is null or empty).
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is useful to display, for example, promotional marketing to users while a patch is being downloaded.
    /// </para>
    /// <para>
    /// The presence of the banner image reduces the space available for other display components.
    /// Excessively high or wide banner images may prevent other display components from showing up at all.
    /// </para>
    /// </remarks>
    public string BannerImageLocation
    {
      get
      {
        return mBannerImageLocation;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          // Assigning to value here has no effect, because the setter does not use it afterwards.
          // The stored field is set inside SetBannerImageLocation.
          value = SetBannerImageLocation(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal string SetBannerImageLocation(string value)
    {
      if (value == "")
      {
        value = null;
      }

      if (value != null)
      {
        value = ResourceManager.QualifyLocation(value);

        CheckIsImage(value, "BannerImageLocation");
      }

      mBannerImageLocation = value;

      return value;
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Windows.Forms.FlatStyle"/> to use for UI components like buttons.
    /// </summary>
    /// <value>
    /// The default value is null, and in this case the theme will behave as if <code>System.Windows.Forms.FlatStyle.Standard</code> were set.
    /// </value>
    public FlatStyle? BaseFlatStyle
    {
      get
      {
        mLog.Method(MethodBase.GetCurrentMethod());

        return mBaseFlatStyle;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetBaseFlatStyle(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetBaseFlatStyle(FlatStyle? value)
    {
      if (value != null)
      {
        ParamValidator.CheckIsValidEnum(value.Value, "BaseFlatStyle");
      }

      mBaseFlatStyle = value;
    }

    /// <summary>
    /// Gets or sets the base font family display components should use, or null or empty to use the default setting.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For example, "Verdana".
    /// <see cref="BaseFontSizeInPoints"/> is also taken into account in determining the actual font to use.
    /// </para>
    /// </remarks>
    public string BaseFontFamilyName
    {
      get
      {
        return mBaseFontFamilyName;
      }
      set
      {
        // This setter has no try/catch wrapper, unlike the validating setters.
        // SetBaseFontFamilyName never throws, since it only maps "" to null.
        mLog.Method(MethodBase.GetCurrentMethod(), value);

        SetBaseFontFamilyName(value);
      }
    }

    internal void SetBaseFontFamilyName(string value)
    {
      if (value == "")
      {
        value = null;
      }

      mBaseFontFamilyName = value;
    }

    /// <summary>
    /// Gets or sets the font size to use for display components that have configurable font, or null to use the default font size.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For example, 8.25.
    /// <see cref="BaseFontFamilyName"/> is also taken into account in determining the actual font to use.
    /// </para>
    /// <para>
    /// The font height will be 1.28 times this value if the D/DPI setting of the client machine is set to 120, and 1.6 times this value if it is set to 150
    /// (i.e. the font size is scaled by the same ratio as the <c>DpiX</c> setting of the machine).
    /// Display components may, however, adjust the font size to fit available space.
    /// </para>
    /// </remarks>
    /// <exception cref="System.ArgumentException"><c>BaseFontSizeInPoints</c> is not a valid number.</exception>
    public float? BaseFontSizeInPoints
    {
      get
      {
        return mBaseFontSizeInPoints;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetBaseFontSizeInPoints(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetBaseFontSizeInPoints(float? value)
    {
      if (value != null)
      {
        CheckIsFontSize(value.Value, "BaseFontSizeInPoints");
      }

      mBaseFontSizeInPoints = value;
    }

    /// <summary>
    /// Gets or sets the foreground or font color of the UXDialog, specified as an HTML color (#RGB or #ARGB), or null or empty to use the default setting.
    /// </summary>
    /// <exception cref="System.ArgumentException"> <c>ForegroundColor</c> is not a valid HTML color.</exception>
    public string ForegroundColor
    {
      get
      {
        return mForegroundColor;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetForegroundColor(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetForegroundColor(string value)
    {
      if (value == "")
      {
        value = null;
      }

      if (value != null)
      {
        CheckIsHtmlColor(value, "ForegroundColor");
      }

      mForegroundColor = value;
    }

    /// <summary>
    /// <para>
    /// Gets or sets the setting to use in automatic update mode.
    /// </para>
    /// </summary>
    /// <value>
    /// The default value is null, and in this case
    /// the automatic update setting will be <see cref="AutomaticUpdateSetting.NotifyBeforeDownload"/>.
    /// </value>
    /// <remarks>
    /// <para>
    /// The user can change the automatic update setting on the UI, and the ESD engine saves the new setting to the ESD client registry (persistent configuration store).
    /// <code>RecommendedAutomaticUpdateSetting</code> is only recommended and never used by the ESD engine internally.
    /// </para>
    /// <para>
    /// On a user's first execution of ESD, the specified recommended setting is used.
    /// On subsequent executions, the user's last chosen setting is used.
    /// </para>
    /// <para>
    /// Therefore, if an application (e.g. ESD plug-in) wants to change the automatic update setting, it must call the <see cref="Configuration.ConfigurationManager.AutomaticUpdateSetting"/> property to save the desired setting.
    /// </para>
    /// </remarks>
    public AutomaticUpdateSetting? RecommendedAutomaticUpdateSetting
    {
      get
      {
        return mRecommendedAutomaticUpdateSetting;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetRecommendedAutomaticUpdateSetting(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetRecommendedAutomaticUpdateSetting(AutomaticUpdateSetting? value)
    {
      if (value != null)
      {
        ParamValidator.CheckIsValidEnum(value.Value, "RecommendedAutomaticUpdateSetting");
      }

      mRecommendedAutomaticUpdateSetting = value;
    }

    /// <summary>
    /// Gets or sets the URL of the website where the user can download patches (e.g. the ordering website).
    /// </summary>
    /// <remarks>
    /// <para>
    /// The typical usage is to set the property to the URL of an application download website (e.g. an online purchase website) if automatic updates fail.
    /// This click-through policy must be authorized.
    /// </para>
    /// <para>
    /// The user can follow the hyperlink and proceed with manual application update.
    /// ESD doesn't keep track of the ordering site visits or patch downloads at all.
    /// </para>
    /// </remarks>
    /// <exception cref="System.ArgumentException"><c>UpdateWebsiteUri</c> is not an absolute URI.</exception>
    public Uri UpdateWebsiteUri
    {
      get
      {
        return mUpdateWebsiteUri;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          // The getter returns the URI with the version parameter appended, so it can differ from
          // the value that was set.
          SetUpdateWebsiteUri(AppendEsdVersionIfNecessary(value));
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetUpdateWebsiteUri(Uri value)
    {
      mUpdateWebsiteUri = value;
    }

    /// <summary>
    /// Gets or sets whether the user can send in their media to receive patches via mail.
    /// </summary>
    public bool UpdatesByMailSupported
    {
      get
      {
        return mUpdatesByMailSupported;
      }
      set
      {
        mLog.Method(MethodBase.GetCurrentMethod(), value);

        SetUpdatesByMailSupported(value);
      }
    }

    internal void SetUpdatesByMailSupported(bool value)
    {
      mUpdatesByMailSupported = value;
    }

    /// <summary>
    /// Gets or sets the URL of the privacy statement for the ESD and DXM client, or null to not display a privacy statement.
    /// </summary>
    public Uri PrivacyStatementUri
    {
      get
      {
        return mPrivacyStatementUri;
      }
      set
      {
        // These URI setters have no wrapper either. Any exception from appending the version
        // parameter propagates unwrapped.
        mLog.Method(MethodBase.GetCurrentMethod(), value);

        SetPrivacyStatementUri(AppendEsdVersionIfNecessary(value));
      }
    }

    internal void SetPrivacyStatementUri(Uri value)
    {
      mPrivacyStatementUri = value;
    }

    /// <summary>
    /// Gets or sets the URL of the website where the user can get support for DXM client in general, or null to use no specific URL.
    /// </summary>
    public Uri CustomerSupportWebsiteUri
    {
      get
      {
        mLog.Method(MethodBase.GetCurrentMethod());

        return mCustomerSupportWebsiteUri;
      }
      set
      {
        mLog.Method(MethodBase.GetCurrentMethod(), value);

        SetCustomerSupportWebsiteUri(AppendEsdVersionIfNecessary(value));
      }
    }

    internal void SetCustomerSupportWebsiteUri(Uri value)
    {
      mCustomerSupportWebsiteUri = value;
    }

    /// <summary>
    /// Gets or sets the phone number for the customer support for DXM clients in general, or null to use no specific phone number.
    /// </summary>
    public string CustomerSupportPhoneNumber
    {
      get
      {
        return mCustomerSupportPhoneNumber;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetCustomerSupportPhoneNumber(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    /// <summary>
    /// Unlike the colour and location setters, an empty string is not mapped to null here. It is
    /// passed to the not-null-or-empty check, whose failure is then rethrown by the setter.
    /// </summary>
    internal void SetCustomerSupportPhoneNumber(string value)
    {
      if (value != null)
      {
        ParamValidator.CheckIsNotNullOrEmptyString(value, "CustomerSupportPhoneNumber");
      }

      mCustomerSupportPhoneNumber = value;
    }

    /// <summary>
    /// Gets or sets the phone number for the add-on service to receive updated media by mail.
    /// </summary>
    /// <exception cref="System.ArgumentException"><c>UpdatesByMailPhoneNumber</c> is an empty string.</exception>
    public string UpdatesByMailPhoneNumber
    {
      get
      {
        return mUpdatesByMailPhoneNumber;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetUpdatesByMailPhoneNumber(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetUpdatesByMailPhoneNumber(string value)
    {
      if (value != null)
      {
        ParamValidator.CheckIsNotNullOrEmptyString(value, "UpdatesByMailPhoneNumber");
      }

      mUpdatesByMailPhoneNumber = value;
    }

    /// <summary>
    /// <para>
    /// Gets or sets an array of automatic update settings that the user can choose among.
    /// </para>
    /// </summary>
    /// <value>
    /// The default value is null, and in this case a default set of automatic update settings is supported.
    /// </value>
    /// <exception cref="System.ArgumentOutOfRangeException"><c>SupportedAutomaticUpdateSettings</c> is an empty array.</exception>
    public AutomaticUpdateSetting[] SupportedAutomaticUpdateSettings
    {
      get
      {
        mLog.Method(MethodBase.GetCurrentMethod());

        return mSupportedAutomaticUpdateSettings;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetSupportedAutomaticUpdateSettings(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    /// <summary>
    /// Null means "all settings allowed". An empty array is rejected, because it would leave the
    /// user no choice at all. The array is stored by reference, so later changes the caller makes
    /// to it are visible here.
    /// </summary>
    internal void SetSupportedAutomaticUpdateSettings(AutomaticUpdateSetting[] value)
    {
      if (value == null)
      {
        mSupportedAutomaticUpdateSettings = null;

        return;
      }

      if (value.Length == 0)
      {
        throw new ArgumentOutOfRangeException("SupportedAutomaticUpdateSettings", "Array cannot be empty.");
      }

      mSupportedAutomaticUpdateSettings = value;
    }

    /// <summary>
    /// Gets or sets a color that the downloader installer UI can use to highlight a piece of information, specified as an HTML color (#RGB or #ARGB), or null or empty to use the default setting.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The theme in use determines where highlighting (if any) is applied in the UI.
    /// </para>
    /// </remarks>
    /// <exception cref="System.ArgumentException"><c>HighlightColor</c> is not a valid HTML color.</exception>
    public string HighlightColor
    {
      get
      {
        return mHighlightColor;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetHighlightColor(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetHighlightColor(string value)
    {
      if (value == "")
      {
        value = null;
      }

      if (value != null)
      {
        CheckIsHtmlColor(value, "HighlightColor");
      }

      mHighlightColor = value;
    }

    /// <summary>
    /// Gets or sets the maximum number of days that can elapse without any client-server communication until the user is informed that the patch would require a long download (and, optionally, time) due to the number of client configuration changes (which, in case of DXM patches, include only product installations and uninstallations) that happened since the last communication (default = 90).
    /// </summary>
    /// <remarks>
    /// <para>
    /// On a given download, this property takes effect only if at least one of the settings relevant to downloading is enabled
    /// (<see cref="ApplicationDescriptor.DeviceBandwidthCheckEnabled"/> or <see cref="ApplicationDescriptor.MdmBandwidthCheckEnabled"/> setting in application profile
    /// and <see cref="AdvancedDescriptor.DeviceBandwidthCheckMethod"/> or <see cref="AdvancedDescriptor.MdmHintsCheckMethods"/> hints in advanced settings).
    /// </para>
    /// <para>
    /// A setting of 0 disables this feature.
    /// </para>
    /// </remarks>
    /// <exception cref="System.ArgumentException"><c>MaxDaysBetweenServerChecks</c> is negative.</exception>
    public int? MaxDaysBetweenServerChecks
    {
      get
      {
        return mMaxDaysBetweenServerChecks;
      }
      set
      {
        try
        {
          mLog.Method(MethodBase.GetCurrentMethod(), value);

          SetMaxDaysBetweenServerChecks(value);
        }
        catch (Exception e)
        {
          mLog.Error(e);

          if (!(e is BaseException))
          {
            throw new GeneralException(e.Message, e);
          }

          throw;
        }
      }
    }

    internal void SetMaxDaysBetweenServerChecks(int? value)
    {
      // Zero is allowed and, according to the property's documentation, turns the feature off.
      // Null leaves the default in place.
      if (value.HasValue && (value.Value < 0))
      {
        throw new ArgumentException(
          String.Format(CultureInfo.InvariantCulture, "Invalid value: '{0}'.", value.Value),
          "MaxDaysBetweenServerChecks");
      }

      mMaxDaysBetweenServerChecks = value;
    }

    /// <summary>
    /// A null list supports every setting. Otherwise this is a linear search through the list.
    /// </summary>
    internal bool IsAutomaticUpdateSettingSupported(AutomaticUpdateSetting setting)
    {
      if (mSupportedAutomaticUpdateSettings == null)
      {
        return true;
      }

      for (int i = 0; i < mSupportedAutomaticUpdateSettings.Length; i++)
      {
        if (mSupportedAutomaticUpdateSettings[i] == setting)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Builds settings from the child elements of root, running each value through the public
    /// setters so the same validation applies as for API callers. Comments are skipped, and unknown
    /// element names are logged but not treated as errors. Parse failures from Enum.Parse,
    /// Single.Parse, Int32.Parse and Boolean.Parse are not caught here and propagate to the caller.
    /// </summary>
    internal static UXSettingsDescriptor InitializeFromXml(XmlNode root)
    {
      UXSettingsDescriptor settings = new UXSettingsDescriptor();

      foreach (XmlNode node in root.ChildNodes)
      {
        if (node.NodeType == XmlNodeType.Comment)
        {
          mLog.Debug(String.Format(CultureInfo.InvariantCulture, "Ignoring comment: '{0}'", node.InnerText));

          continue;
        }

        switch (node.Name)
        {
        case "AppIconLocation":
          settings.AppIconLocation = node.InnerText;

          break;
        case "Theme":
          // Empty text leaves nullable properties at null, because Enum.Parse would throw on an
          // empty string.
          if (node.InnerText != "")
          {
            // Enum names are matched case-insensitively. Numeric text also parses, and the
            // setter's enum validation then rejects values that are not defined.
            settings.Theme = (UXTheme)Enum.Parse(typeof(UXTheme), node.InnerText, true);
          }

          break;
        case "BackgroundColor":
          settings.BackgroundColor = node.InnerText;

          break;
        case "BackgroundImageLayout":
          if (node.InnerText != "")
          {
            settings.BackgroundImageLayout = (ImageLayout)Enum.Parse(typeof(ImageLayout), node.InnerText, true);
          }

          break;
        case "BackgroundImageLocation":
          settings.BackgroundImageLocation = node.InnerText;

          break;
        case "BannerImageLocation":
          settings.BannerImageLocation = node.InnerText;

          break;
        case "BaseFlatStyle":
          if (node.InnerText != "")
          {
            settings.BaseFlatStyle = (FlatStyle)Enum.Parse(typeof(FlatStyle), node.InnerText, true);
          }

          break;
        case "BaseFontFamilyName":
          settings.BaseFontFamilyName = node.InnerText;

          break;
        case "BaseFontSizeInPoints":
          if (node.InnerText != "")
          {
            // The invariant culture is used so that "8.25" parses the same way whatever the
            // machine's locale.
            settings.BaseFontSizeInPoints = Single.Parse(node.InnerText, NumberFormatInfo.InvariantInfo);
          }

          break;
        case "ForegroundColor":
          settings.ForegroundColor = node.InnerText;

          break;
        case "RecommendedAutomaticUpdateSetting":
          if (node.InnerText != "")
          {
            settings.RecommendedAutomaticUpdateSetting = (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting), node.InnerText, true);
          }

          break;
        case "UpdatesByMailSupported":
          if (node.InnerText != "")
          {
            settings.UpdatesByMailSupported = Boolean.Parse(node.InnerText);
          }

          break;
        case "UpdateWebsiteUri":
          if (node.InnerText != "")
          {
            // The text must be a well-formed absolute URI before it is constructed. This gives an
            // ArgumentException that names the element, rather than a UriFormatException.
            CheckIsUri(node.InnerText, "UpdateWebsiteUri");

            settings.UpdateWebsiteUri = new Uri(node.InnerText);
          }

          break;
        case "PrivacyStatementUri":
          if (node.InnerText != "")
          {
            CheckIsUri(node.InnerText, "PrivacyStatementUri");

            settings.PrivacyStatementUri = new Uri(node.InnerText);
          }

          break;
        case "CustomerSupportWebsiteUri":
          if (node.InnerText != "")
          {
            CheckIsUri(node.InnerText, "CustomerSupportWebsiteUri");

            settings.CustomerSupportWebsiteUri = new Uri(node.InnerText);
          }

          break;
        case "CustomerSupportPhoneNumber":
          settings.CustomerSupportPhoneNumber = node.InnerText;

          break;
        case "UpdatesByMailPhoneNumber":
          settings.UpdatesByMailPhoneNumber = node.InnerText;

          break;
        case "SupportedAutomaticUpdateSettings":
          if (node.InnerText != "")
          {
            List<AutomaticUpdateSetting> settingsList = new List<AutomaticUpdateSetting>();

            // The list is comma-separated, and Enum.Parse trims the whitespace around each name.
            // An empty entry, such as the one produced by a trailing comma, makes Enum.Parse
            // throw. Duplicates are dropped while the first-seen order is kept, so "A,B,A" gives
            // [A, B].
            string[] parts = node.InnerText.Split(new Char[] { ',' });

            foreach (string part in parts)
            {
              AutomaticUpdateSetting setting = (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting), part, true);

              if (!settingsList.Contains(setting))
              {
                settingsList.Add(setting);
              }
            }

            settings.SupportedAutomaticUpdateSettings = settingsList.ToArray();
          }

          break;
        case "HighlightColor":
          settings.HighlightColor = node.InnerText;

          break;
        case "MaxDaysBetweenServerChecks":
          if (node.InnerText != "")
          {
            settings.MaxDaysBetweenServerChecks = Int32.Parse(node.InnerText, NumberFormatInfo.InvariantInfo);
          }

          break;
        default:
          mLog.Error(String.Format(CultureInfo.InvariantCulture, "Invalid node: '{0}', value: '{1}'.", node.Name, node.InnerText));

          break;
        }
      }

      return settings;
    }

    private static void CheckIsHtmlColor(string variable, string variableName)
    {
      try
      {
        // A value made only of whitespace is rejected explicitly before it reaches
        // ColorTranslator. Any failure, including this one, is rewrapped as an ArgumentException
        // that names the property.
        if (variable.Trim().Length == 0)
        {
          throw new ArgumentOutOfRangeException(variableName, "", "HTML color cannot be empty.");
        }

        ColorTranslator.FromHtml(variable);
      }
      catch (Exception e)
      {
        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid HTML color : '{0}'.", variable), variableName, e);
      }
    }

    private static void CheckIsImage(string variable, string variableName)
    {
      // Image validation is skipped inside a Windows service, so there any location is stored
      // unchecked.
      if (OSUtilities.IsInWindowsService)
      {
        return;
      }

      try
      {
        // The image is only loaded to prove the location is readable, then disposed straight away.
        // Any loading failure is wrapped in an ArgumentException that names the property.
        using (ResourceManager.GetImage(variable))
        {
        }
      }
      catch (Exception e)
      {
        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid image file: '{0}'.", variable), variableName, e);
      }
    }

    private static void CheckIsIcon(string variable, string variableName)
    {
      try
      {
        using (ResourceManager.GetIcon(variable))
        {
        }
      }
      catch (Exception e)
      {
        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid icon file: '{0}'.", variable), variableName, e);
      }
    }

    private static void CheckIsFontSize(float variable, string variableName)
    {
      // The size must be finite and greater than zero, so 0, negative values, NaN and ±Infinity
      // are all rejected.
      if (variable <= 0 || Single.IsInfinity(variable) || Single.IsNaN(variable))
      {
        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid font size: '{0}'.", variable), variableName);
      }
    }

    private static void CheckIsUri(string variable, string variableName)
    {
      if (!Uri.IsWellFormedUriString(variable, UriKind.Absolute))
      {
        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid URI: '{0}'.", variable), variableName); 
      }
    }

    /// <summary>
    /// Adds an "esdversion=" query parameter holding this assembly's version to web URIs, so the
    /// page can tell which client version linked to it. Null, "file:" URIs and URIs that already
    /// carry the parameter come back unchanged, so setting a property again with its own value does
    /// not append a second parameter.
    /// </summary>
    private static Uri AppendEsdVersionIfNecessary(Uri value)
    {
      if (value == null)
      {
        return value;
      }

      string uriString = value.ToString().Trim();

      string parameterName = "esdversion=";

      // The check for the parameter matches only "?esdversion=" or "&esdversion=", so a parameter
      // whose name merely ends in "esdversion" does not count as present. The match is
      // case-sensitive, so "EsdVersion=" would still get a second parameter appended.
      if (uriString.StartsWith("file:")
        || uriString.Contains("?" + parameterName)
        || uriString.Contains("&" + parameterName)
        )
      {
        return value;
      }

      // The version is read once per process and cached in a static field. Two threads racing here
      // would both compute the same string, so the race only costs a repeated lookup.
      if (sEsdVersion == null)
      {
        sEsdVersion = typeof(UXSettingsDescriptor).Assembly.GetName().Version.ToString();
      }

      if (!uriString.Contains("?"))
      {
        parameterName = "?" + parameterName + sEsdVersion;
      }
      else
      {
        parameterName = "&" + parameterName + sEsdVersion;
      }

      // The URI is rebuilt from its ToString form, so the result is a new Uri object and not the
      // instance the caller passed in.
      return new Uri(uriString + parameterName);
    }

    /// <summary>
    /// Copies all settings into a new instance. URIs are rebuilt from their strings and the
    /// supported-settings array is copied element by element, so the clone shares no array with the
    /// source. Strings, nullable values and the bool are copied directly. The cloned URI fields
    /// already carry the version parameter, and cloning bypasses the setters, so nothing is
    /// appended a second time.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public object Clone()
    {
      try
      {
        mLog.Method(MethodBase.GetCurrentMethod());

        UXSettingsDescriptor clone = new UXSettingsDescriptor();

        clone.mAppIconLocation = mAppIconLocation;
        clone.mTheme = mTheme;
        clone.mBackgroundColor = mBackgroundColor;
        clone.mBackgroundImageLayout = mBackgroundImageLayout;
        clone.mBackgroundImageLocation = mBackgroundImageLocation;
        clone.mBannerImageLocation = mBannerImageLocation;
        clone.mBaseFlatStyle = mBaseFlatStyle;
        clone.mBaseFontFamilyName = mBaseFontFamilyName;
        clone.mBaseFontSizeInPoints = mBaseFontSizeInPoints;
        clone.mForegroundColor = mForegroundColor;
        clone.mRecommendedAutomaticUpdateSetting = mRecommendedAutomaticUpdateSetting;

        clone.mUpdatesByMailSupported = mUpdatesByMailSupported;

        if (mUpdateWebsiteUri != null) clone.mUpdateWebsiteUri = new Uri(mUpdateWebsiteUri.ToString());

        if (mPrivacyStatementUri != null) clone.mPrivacyStatementUri = new Uri(mPrivacyStatementUri.ToString());

        if (mCustomerSupportWebsiteUri != null) clone.mCustomerSupportWebsiteUri = new Uri(mCustomerSupportWebsiteUri.ToString());

        clone.mCustomerSupportPhoneNumber = mCustomerSupportPhoneNumber;
        clone.mUpdatesByMailPhoneNumber = mUpdatesByMailPhoneNumber;

        if (mSupportedAutomaticUpdateSettings != null)
        {
          clone.mSupportedAutomaticUpdateSettings = new AutomaticUpdateSetting[mSupportedAutomaticUpdateSettings.Length];
          Array.Copy(mSupportedAutomaticUpdateSettings, clone.mSupportedAutomaticUpdateSettings, mSupportedAutomaticUpdateSettings.Length);
        }

        clone.mHighlightColor = mHighlightColor;
        clone.mMaxDaysBetweenServerChecks = mMaxDaysBetweenServerChecks;

        return clone;
      }
      catch (Exception e)
      {
        mLog.Error(e);

        if (!(e is BaseException))
        {
          throw new GeneralException(e.Message, e);
        }

        throw;
      }
    }
  }
}
