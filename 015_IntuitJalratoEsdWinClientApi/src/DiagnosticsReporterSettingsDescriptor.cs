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
    /// updateOptions.DiagnosticsReporterSettings =
    ///     new DiagnosticsReporterSettingsDescriptor(@"\\mycompany\diags\public");
    /// </code>
    /// Visual Basic.NET<br />
    /// <code>
    /// updateOptions.DiagnosticsReporterSettings = _
    ///     New DiagnosticsReporterSettingsDescriptor("\\mycompany\diags\public")
    /// </code>
    /// </example>
    [Serializable]
    public class DiagnosticsReporterSettingsDescriptor : ICloneable
    {
        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors
        /// <summary>
        /// This constructor leaves Destination null. Only InitializeFromXml uses it, and a document
        /// without a Destination element returns an instance whose Destination is still null.
        /// </summary>
        private DiagnosticsReporterSettingsDescriptor()
        {
            // Private constructor needed for serialization.
        }

        /// <summary>
        /// Creates an instance of the DiagnosticsReporterSettingsDescriptor class.
        /// </summary>
        /// <param name="destination">The destination path for MAP report files.</param>
        /// <exception cref="ArgumentNullException">This exception is thrown when the <paramref
        /// name="destination"/> parameter is null.</exception>
        /// <exception cref="ArgumentException">This exception is thrown when the <paramref
        /// name="destination"/> parameter is an empty string.</exception>
        public DiagnosticsReporterSettingsDescriptor(
            string destination)
        {
            // Unlike the two-argument constructor, this one does not wrap failures. It throws the
            // validator's exception directly.
            this.SetDestination(destination);
        }

        /// <summary>
        /// Creates an instance of the DiagnosticsReporterSettingsDescriptor class.
        /// </summary>
        /// <param name="destination">The destination path for MAP report files.</param>
        /// <param name="alternateDestination">The alternate destination path for MAP report files.
        /// This value should be null if no alternate destination should be used.</param>
        /// <exception cref="ArgumentNullException">This exception is thrown when the <paramref
        /// name="destination"/> parameter is null.</exception>
        /// <exception cref="ArgumentException">This exception is thrown when the <paramref
        /// name="destination"/> parameter is an empty string.</exception>
        /// <exception cref="ArgumentOutOfRangeException">This exception is thrown when the <paramref
        /// name="alternateDestination"/> parameter is an empty string.</exception>
        public DiagnosticsReporterSettingsDescriptor(
            string destination,
            string alternateDestination)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(),
                    new object[] { destination, alternateDestination });

                this.SetDestination(destination);
                this.SetAlternateDestination(alternateDestination);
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

        private string mDestination;

        /// <summary>
        /// Specifies the path to use when generating diagnostic reports.
        /// </summary>
        public string Destination
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());
                return mDestination;
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });
                    this.SetDestination(value);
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

        internal void SetDestination(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "Destination");
            mDestination = value;
        }

        private string mAlternateDestination;

        /// <summary>
        /// Specifies an alternate path to use when generating diagnostic reports.
        /// </summary>
        public string AlternateDestination
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());
                return mAlternateDestination;
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });
                    this.SetAlternateDestination(value);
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

        internal void SetAlternateDestination(string value)
        {
            // Null is allowed and means that there is no alternate destination. Only the empty
            // string is rejected, and it raises ArgumentOutOfRangeException rather than
            // ArgumentException.
            if (value == String.Empty)
            {
                throw new ArgumentOutOfRangeException("value",
                    "AlternateDestination can not be an empty string.");
            }
            mAlternateDestination = value;
        }

        internal static DiagnosticsReporterSettingsDescriptor InitializeFromXml(XmlNode root)
        {
            DiagnosticsReporterSettingsDescriptor newInstance = new DiagnosticsReporterSettingsDescriptor();

            foreach (XmlNode xmlNode in root.ChildNodes)
            {
                if (xmlNode.NodeType == XmlNodeType.Comment)
                {
                    mLog.Debug(String.Format(CultureInfo.InvariantCulture, @"Ignoring comment: '{0}'", xmlNode.InnerText));
                    continue;
                }
                switch (xmlNode.Name)
                {
                    case "Destination":
                        // An empty element fails validation here, and the whole load fails.
                        newInstance.Destination = xmlNode.InnerText;
                        break;
                    case "AlternateDestination":
                        newInstance.AlternateDestination = xmlNode.InnerText;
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
        /// Creates a copy of the DiagnosticsReporterSettingsDescriptor class.
        /// </summary>
        /// <returns>A copy of this instance of the class.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Clone()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // Both values are strings, so the copy shares no mutable state with the original.
                // Passing them through the public constructor re-runs validation.
                DiagnosticsReporterSettingsDescriptor newInstance =
                    new DiagnosticsReporterSettingsDescriptor(
                    mDestination,
                    mAlternateDestination);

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
