using System;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
    /// <summary>
    /// Contains the settings used for reporting installation diagnostics.
    /// </summary>
    /// <remarks><br />
    /// Set an instance of this class as a property of the ESD APIs
    /// <see cref="BrowseForComponentsOptionsDescriptor"/>,
    /// <see cref="RegisterDeliveryTargetOptionsDescriptor"/>, <see
    /// cref="UnregisterDeliveryTargetOptionsDescriptor"/>, or <see cref="UpdateApplicationOptionsDescriptor"/>
    /// to enable problem reporting. <br />
    /// <br />
    /// To disable problems reporting, set these properties to null.
    /// </remarks>
    /// <example>Enable problem reporting in the ESD <see cref="UpdateApplicationOptionsDescriptor"/>.<br />
    /// C#<br />
    /// <code>
    /// updateOptions.ReporterSettings =
    ///     new ReporterSettingsDescriptor(new XmlDatabaseSettingsDescriptor("http://localhost/ps/xmldb.exe"),
    ///         new XslFileDatabaseSettingsDescriptor("c:\\temp"),
    ///         "ezSoftDelivery", "5.8.1");
    /// </code>
    /// Visual Basic.NET<br />
    /// <code>
    /// updateOptions.ReporterSettings = _
    ///     New ReporterSettingsDescriptor(New XmlDatabaseSettingsDescriptor("http://localhost/ps/xmldb.exe"), _
    ///         New XslFileDatabaseSettingsDescriptor("c:\temp"), _
    ///         "ezSoftDelivery", "5.8.1")
    /// </code>
    /// </example>
    [Serializable]
    public class ReporterSettingsDescriptor : ICloneable
    {
        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors
        /// <summary>
        /// This constructor leaves ProblemReporterSettings, ProductName and Version null.
        /// InitializeFromXml keeps them null when their elements are absent, and no error is
        /// raised.
        /// </summary>
        private ReporterSettingsDescriptor()
        {
            // Private constructor needed for serialization.
        }

        /// <summary>
        /// Creates an instance of the ReporterSettingsDescriptor class.
        /// </summary>
        /// <param name="problemReporterSettingsDescriptor">The <see
        /// cref="ProblemReporterSettingsDescriptor"/> instance containing the problem report settings to use.</param>
        /// <param name="productName">The product name passed to MAP to use when generating a
        /// diagnostic MSDM.</param>
        /// <param name="version">The product version passed to MAP to use when generating a
        /// diagnostic MSDM.</param>
        /// <exception cref="ArgumentNullException">This exception is thrown when the <paramref
        /// name="problemReporterSettingsDescriptor"/>, <paramref name="productName"/> or <paramref name="version"/>
        /// parameter is null.</exception>
        /// <exception cref="ArgumentException">This exception is thrown when the <paramref
        /// name="productName"/> or <paramref name="version"/> parameter is an empty string.</exception>
        public ReporterSettingsDescriptor(
            ProblemReporterSettingsDescriptor problemReporterSettingsDescriptor,
            string productName,
            string version)
        {
            try
            {
                // The first failing setter stops construction, so the order decides which argument
                // is reported as invalid.
                this.SetProblemReporterSettings(problemReporterSettingsDescriptor);
                this.SetProductName(productName);
                this.SetVersion(version);
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Creates an instance of the ReporterSettingsDescriptor class.
        /// </summary>
        /// <param name="problemReporterSettingsDescriptor">The <see
        /// cref="ProblemReporterSettingsDescriptor"/> instance containing the problem report settings to use.</param>
        /// <param name="diagnosticsReporterSettingsDescriptor">The <see
        /// cref="DiagnosticsReporterSettingsDescriptor"/> instance containing the diagnostic report settings to use.</param>
        /// <param name="productName">The product name passed to MAP to use when generating a
        /// diagnostic MSDM.</param>
        /// <param name="version">The product version passed to MAP to use when generating a
        /// diagnostic MSDM.</param>
        /// <exception cref="ArgumentNullException">This exception is thrown when the <paramref
        /// name="problemReporterSettingsDescriptor"/>, <paramref name="productName"/> or <paramref name="version"/>
        /// parameter is null.</exception>
        /// <exception cref="ArgumentException">This exception is thrown when the <paramref
        /// name="productName"/> or <paramref name="version"/> parameter is an empty string.</exception>
        public ReporterSettingsDescriptor(
            ProblemReporterSettingsDescriptor problemReporterSettingsDescriptor,
            DiagnosticsReporterSettingsDescriptor diagnosticsReporterSettingsDescriptor,
            string productName,
            string version)
        {
            try
            {
                this.SetProblemReporterSettings(problemReporterSettingsDescriptor);
                // Diagnostics settings are optional, and null disables diagnostics reporting.
                this.SetDiagnosticsReporterSettingsDescriptor(diagnosticsReporterSettingsDescriptor);
                this.SetProductName(productName);
                this.SetVersion(version);
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
        }
        #endregion

        private ProblemReporterSettingsDescriptor mProblemReporterSettings;
        private DiagnosticsReporterSettingsDescriptor mDiagnosticsReporterSettings;
        private string mProductName;
        private string mVersion;

        /// <summary>
        /// Specifies the problem report settings used when generating MSDM reports on installation failures.
        /// </summary>
        public ProblemReporterSettingsDescriptor ProblemReporterSettings
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());
                return mProblemReporterSettings;
            }
            // The setter is private so that callers cannot set null after construction. It is
            // still used by InitializeFromXml.
            private set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });
                    this.SetProblemReporterSettings(value);
                }
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the problem report settings value.
        /// </summary>
        /// <param name="value">A <see cref="ProblemReporterSettingsDescriptor"/> object containing
        /// the problem report settings.</param>
        /// <exception cref="System.ArgumentNullException">The exception that is thrown if value is null.</exception>
        internal void SetProblemReporterSettings(ProblemReporterSettingsDescriptor value)
        {
            ParamValidator.CheckIsNotNull(value, "ProblemReporterSettingsDescriptor");
            mProblemReporterSettings = value;
        }

        /// <summary>
        /// Specifies the diagnostics report settings used when generating MSDM reports on installation failures.
        /// </summary>
        public DiagnosticsReporterSettingsDescriptor DiagnosticsReporterSettings
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());
                return mDiagnosticsReporterSettings;
            }
            private set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });
                    this.SetDiagnosticsReporterSettingsDescriptor(value);
                }
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the diagnostics report settings value.
        /// </summary>
        /// <param name="value">A <see cref="DiagnosticsReporterSettingsDescriptor"/> object containing
        /// the diagnostics report settings.</param>
        internal void SetDiagnosticsReporterSettingsDescriptor(DiagnosticsReporterSettingsDescriptor value)
        {
            mDiagnosticsReporterSettings = value;
        }

        /// <summary>
        /// Specifies the product name passed to the MAP API when creating an MSDM report.
        /// </summary>
        public string ProductName
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());
                return mProductName;
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });
                    this.SetProductName(value);
                }
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
            }
        }

        internal void SetProductName(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "ProductName");
            mProductName = value;
        }

        /// <summary>
        /// Specifies the product version passed to the MAP API when creating an MSDM report.
        /// </summary>
        public string Version
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());
                return mVersion;
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });
                    this.SetVersion(value);
                }
                catch (Exception ex)
                {
                    mLog.Error(ex);
                    if (ex is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(ex.Message, ex);
                    }
                }
            }
        }

        internal void SetVersion(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "Version");
            mVersion = value;
        }

        internal static ReporterSettingsDescriptor InitializeFromXml(XmlNode root)
        {
            ReporterSettingsDescriptor newInstance = new ReporterSettingsDescriptor();

            foreach (XmlNode xmlNode in root.ChildNodes)
            {
                if (xmlNode.NodeType == XmlNodeType.Comment)
                {
                    mLog.Debug(String.Format(CultureInfo.InvariantCulture, @"Ignoring comment: '{0}'", xmlNode.InnerText));
                    continue;
                }
                switch (xmlNode.Name)
                {
                    case "ProductName":
                        newInstance.ProductName = xmlNode.InnerText;
                        break;
                    case "Version":
                        newInstance.Version = xmlNode.InnerText;
                        break;
                    case "DiagnosticsReporterSettings":
                        // The nested element is parsed recursively by the descriptor's own parser,
                        // with the same rules for comments and unknown nodes.
                        newInstance.DiagnosticsReporterSettings =
                            DiagnosticsReporterSettingsDescriptor.InitializeFromXml(xmlNode);
                        break;
                    case "ProblemReporterSettings":
                        newInstance.ProblemReporterSettings =
                            ProblemReporterSettingsDescriptor.InitializeFromXml(xmlNode);
                        break;
                    default:
                        mLog.Error(String.Format(CultureInfo.InvariantCulture, @"Invalid node: '{0}', value: '{1}'.", xmlNode.Name, xmlNode.InnerText));
                        break;
                }
            }

            return newInstance;
        }

        #region ICloneable Members
        /// <summary>
        /// Creates a copy of the ReporterSettingsDescriptor class.
        /// </summary>
        /// <returns>A copy of this instance of the class.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Clone()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // This is a shallow copy. The clone shares the same problem and diagnostics
                // settings objects with the original, rather than cloning them.
                ReporterSettingsDescriptor newInstance =
                    new ReporterSettingsDescriptor(
                    mProblemReporterSettings,
                    mDiagnosticsReporterSettings,
                    mProductName,
                    mVersion);

                return (newInstance);
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
                if (ex is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(ex.Message, ex);
                }
            }
        }
        #endregion
    }
}
