using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Xml;
using Intuit.Jalrato.Esd.Core.Portable;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
    /// <summary>
    /// The ApplicationDescriptor class aggregates all the data necessary for downloading and installing updates.
    /// </summary>
    public sealed class ApplicationDescriptor : DeliveryTarget
    {
        /// <summary>
        /// The number of days of inactivity after which an application will no longer manifest in the ProcessInboundMessages function.
        /// </summary>
        private const Int32 INACTIVE_IF_NOT_USED_DAYS = 30;
        
        /// <summary>
        /// The ApplicationId of this application or wizard.
        /// </summary>
        private String              mApplicationId                  = null;
        /// <summary>
        /// The collection of ComponentDescriptors needed update this application or wizard.
        /// </summary>
        private Collection<ComponentDescriptor> mComponents         = new Collection<ComponentDescriptor>();
        /// <summary>
        /// Application specific UI information including notification balloons and message boxes.
        /// </summary>
        private UXSettingsDescriptor                    mUXSettings          = null;
        /// <summary>
        /// The settings used by the Reporter for crash reporting.
        /// </summary>
        private ReporterSettingsDescriptor              mReporterSettings    = null;

        /// <summary>
        /// Application will not be automatically upgraded if it is not used for given number of days.
        /// </summary>
        private Int32 mInactiveIfNotUsedDays = INACTIVE_IF_NOT_USED_DAYS;

        /// <summary>
        /// Indicates whether the shared downloads feature is enabled.
        /// </summary>
        private Boolean mSharedDownloadsFeatureEnabled = false;

        /// <summary>
        /// Indiciates what type of network connection we will use - native code or .net - when communicating with AMS/dashboard.
        /// </summary>
        private InternetConnectionMethod mInternetConnectionMethod = InternetConnectionMethod.Default;

        ///<summary>
        /// The API Logger
        ///</summary>        
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Leaves every field at its initializer and runs no validation; InitializeFromXml starts
        /// from this object and fills it through the public setters.
        /// </summary>
        internal ApplicationDescriptor() { }

        /// <summary>
        /// Creates an ApplicationDescriptor.
        /// </summary>
        public ApplicationDescriptor(String applicationId, String domain, String name, String displayName, String shortDisplayName, String version, ReporterSettingsDescriptor reporterSettings)
        {
            // Exceptions deriving from BaseException pass through unchanged; any other failure,
            // such as one from a validation helper, is logged and wrapped in GeneralException with
            // the original kept as the inner exception. Every public member of this class follows
            // the same pattern.
            try
            {
                // Passes every argument to the logger before validation, so rejected values are
                // still recorded.
                mLog.Method(MethodInfo.GetCurrentMethod(), applicationId, domain, name, displayName, shortDisplayName, version, reporterSettings);

                Initialize(applicationId, domain, name, displayName, shortDisplayName, version, reporterSettings);
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(e.Message, e);
                }
            }
        }

		/// <summary>
		/// Initialization code.
		/// </summary>
		/// <param name="applicationId"></param>
		/// <param name="domain"></param>
		/// <param name="name"></param>
		/// <param name="displayName"></param>
		/// <param name="shortDisplayName"></param>
		/// <param name="version"></param>
		/// <param name="reporterSettings"></param>
        internal void Initialize(String applicationId, String domain, String name, String displayName, String shortDisplayName, String version, ReporterSettingsDescriptor reporterSettings)
        {
            // All checks run before any property or field is written, so a rejected argument
            // leaves the object unchanged; displayName and shortDisplayName may be null because
            // they have fallbacks below.
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // SetApplicationId applies the same two checks, so the constructor and the
            // ApplicationId property accept the same ids.
            ParamValidator.CheckIsGuidFormatB(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(domain, "domain");
            ParamValidator.CheckIsNotNullOrEmptyString(name, "name");
            ParamValidator.CheckIsNotNullOrEmptyString(version, "version");
            // Reporter settings are mandatory here, as in SetReporterSettings; UX settings and
            // components are not set on this path and keep their field defaults of null and an
            // empty collection.
            ParamValidator.CheckIsNotNull(reporterSettings, "reporterSettings");

            Domain = domain;
            Name = name;
            // The fallback is resolved here with the applicationId argument rather than by passing
            // null. mApplicationId is not assigned until the end of this method, and
            // SetDisplayName's own null branch would read that field.
            SetDisplayName(displayName != null ? displayName : GetDisplayName(applicationId));
            Version = version;
            // Runs after the display name is set because a null short name is replaced by the
            // current DisplayName; swapping these two steps would copy a value that is not yet
            // set.
            SetShortDisplayName(shortDisplayName);

            // Assigned directly rather than through SetApplicationId because the same checks
            // already ran above.
            this.mApplicationId = applicationId;
            this.mReporterSettings = reporterSettings;
        }

        /// <summary>
        /// Factory method to create an ApplicationDescriptor from an xml string.
        /// </summary>
        /// <param name="xml">Internal use only. Please do not use this parameter.</param>
        public static ApplicationDescriptor FromXml(String xml)
        {
            try
            {
                // Null or empty input is rejected before parsing. Parse failures arrive as
                // ApplicationDescriptorFailedToLoadException from CreateApplicationDescriptor, and
                // only errors that are not BaseException are wrapped here.
                mLog.Method(MethodInfo.GetCurrentMethod(), xml);

                ParamValidator.CheckIsNotNullOrEmptyString(xml, "xml");
                return CreateApplicationDescriptor(xml);
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Factory method to create an ApplicationDescriptor from an XML file.
        /// </summary>
        /// <param name="fileName">Internal use only. Please do not use this parameter.</param>
        public static ApplicationDescriptor FromXmlFile(String fileName)
        {
            try
            {
                mLog.Method(MethodInfo.GetCurrentMethod(), fileName);

                ParamValidator.CheckIsNotNullOrEmptyString(fileName, "fileName");
                // File.ReadAllText reads the whole file, so a missing or unreadable file throws an
                // I/O exception that the catch below wraps in GeneralException; the text then
                // takes the same path as FromXml.
                var xml = File.ReadAllText(fileName);
                return CreateApplicationDescriptor(xml);
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Parse an ApplicationDescriptor xml file for the ApplicationId.
        /// </summary>
        /// <param name="fileName">Internal use only. Please do not use this parameter.</param>
        public static String GetApplicationIdFromXmlFile(String fileName)
        {
            try
            {
                mLog.Method(MethodInfo.GetCurrentMethod(), fileName);

                ParamValidator.CheckIsNotNullOrEmptyString(fileName, "fileName");
                var xml = File.ReadAllText(fileName);
                // Unlike FromXmlFile, this never parses the XML, so it can return an id from a
                // file that is not well-formed; the result also skips the GUID checks that the
                // setter applies.
                return ExtractApplicationId(xml);
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Parse an ApplicationDescriptor xml string for the ApplicationId.
        /// </summary>
        /// <param name="xml">Internal use only. Please do not use this parameter.</param>
        public static String GetApplicationIdFromXml(String xml)
        {
            try
            {
                mLog.Method(MethodInfo.GetCurrentMethod(), xml);

                ParamValidator.CheckIsNotNullOrEmptyString(xml, "xml");
                // Uses the same tag search as GetApplicationIdFromXmlFile, applied to text that is
                // already in memory.
                return ExtractApplicationId(xml);
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (e is BaseException)
                {
                    throw;
                }
                else
                {
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Creates an ApplicationDescriptor object from a database.
        /// </summary>
		/// <param name="applicationId"></param>
		/// <returns></returns>
        internal static ApplicationDescriptor FromDatabase(string applicationId)
        {
            // Every failure becomes ApplicationNotCreatedException carrying the id, with the
            // original as the inner exception when there is one. This includes the
            // ApplicationNotRegisteredException thrown when no data directory exists.
            try
            {
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

				// find a database to use
				string dataDirectory = GetExistingPersistentStoreDirectory(applicationId);
				DeliveryTargetDataAccessor dal = new DeliveryTargetDataAccessor(dataDirectory);
				// One store can list several registered applications, so the list is searched for
				// the requested id.
				ApplicationDescriptor[] appDescriptors = dal.GetRegisteredApplications();

				// return the matching application
				foreach (ApplicationDescriptor appDescriptor in appDescriptors)
				{
				    // The == comparison is ordinal and case-sensitive, so an id that differs only
				    // in letter case does not match; the first match is returned.
				    if (appDescriptor.mApplicationId == applicationId) return appDescriptor;
				}

				// if none of the databases contain a matching appid, we have problem
				throw new ApplicationNotCreatedException(applicationId);
			}
            catch (ApplicationNotCreatedException)
            {
                // Rethrown unchanged so that the no-match case is not wrapped a second time by the
                // general handler below.
                throw;
            }
            catch (Exception exception)
            {
                throw new ApplicationNotCreatedException(applicationId, exception);
            }
        }

        /// <summary>
        /// Turns any failure, from malformed text to a setter rejecting a value inside
        /// InitializeFromXml, into ApplicationDescriptorFailedToLoadException; an exception already
        /// of that type passes through unchanged.
        /// </summary>
        private static ApplicationDescriptor CreateApplicationDescriptor(String xml)
        {
            try
            {
                // Malformed XML makes LoadXml throw XmlException, which the second catch turns
                // into ApplicationDescriptorFailedToLoadException carrying the parser's message.
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xml);
                // The XPath '//ApplicationDescriptor' selects the first element of that name at
                // any depth, so the descriptor may sit inside another root element.
                XmlNode root = xmlDocument.SelectSingleNode("//ApplicationDescriptor");

                if (root == null)
                {
                    throw new ApplicationDescriptorFailedToLoadException("Failed to find ApplicationDescriptor node");
                }

                ApplicationDescriptor applicationDescriptor = InitializeFromXml(root);

                return applicationDescriptor;
            }
            catch (ApplicationDescriptorFailedToLoadException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new ApplicationDescriptorFailedToLoadException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Scans each immediate subdirectory of the shared data directory and concatenates what
        /// each store reports, in the order GetDirectories returns the folders. An id found in more
        /// than one store appears more than once.
        /// </summary>
        internal static List<ApplicationDescriptor> GetAllRegisteredApplications()
        {
            List<ApplicationDescriptor> allApps = new List<ApplicationDescriptor>();

            // find a database to use
            DirectoryInfo dataDirectory = new DirectoryInfo(ClientDirectoryUtilities.GetDataFileDirectory());

            // get the app descriptors from each data folder
            DirectoryInfo[] subDirs = dataDirectory.GetDirectories();
            // GetDirectories runs outside the per-folder try, so a missing data directory throws
            // to the caller, while a failure inside one folder only skips that folder.
            foreach (DirectoryInfo subDir in subDirs)
            {
                try
                {
                    // check for a valid DAL
                    String directory = subDir.FullName;
                    // Folders without a persistent store are skipped silently, not logged.
                    if (!ApplicationPersistenceManager.Instance.PersistentStoreExists(directory)) continue;

                    // add the applications to the list
                    DeliveryTargetDataAccessor dal = new DeliveryTargetDataAccessor(directory);
                    ApplicationDescriptor[] appDescriptors = dal.GetRegisteredApplications();
                    foreach (ApplicationDescriptor appDescriptor in appDescriptors)
                    {
                        allApps.Add(appDescriptor);
                    }
                }
                catch (Exception exception)
                {
                    // A failure in one folder is logged and the loop continues, so the returned
                    // list can be partial without any exception reaching the caller.
                    mLog.Error("Failed to determine if " + subDir + " is registered.", exception);
                }
            }

            return allApps;
        }

        /// <summary>
        /// Collects values first and applies them only after the loop, so the order of elements in
        /// the XML does not change the order in which the setters run below.
        /// </summary>
        private static ApplicationDescriptor InitializeFromXml(XmlNode root)
        {
            String applicationId = null;
            String domain = null;
            String name = null;
            String version = null;
            String displayName = null;
            String shortDisplayName = null;
            Boolean sharedDownloadsFeatureEnabled = false;
            // The value -1 means "not given": SetInactiveIfNotUsedDays ignores negatives, so the
            // field keeps its default of 30 when the element is absent.
            Int32 inactiveIfNotUsedDays = -1;
            InternetConnectionMethod internetConnectionMethod = InternetConnectionMethod.Default;
            UXSettingsDescriptor uxSettings = null;
            ReporterSettingsDescriptor reporterSettings = null;
            // Only the node is kept here; components are parsed after the loop so they receive the
            // final Domain and Version values wherever those elements appear.
            XmlNode componentDescriptors = null;

            foreach (XmlNode childNode in root.ChildNodes)
            {
                // Comments are skipped explicitly so that the final else branch does not report
                // them as invalid nodes.
                if (childNode.NodeType == XmlNodeType.Comment)
                {
                    mLog.Debug(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Ignoring comment: '{0}'", childNode.InnerText));
                    continue;
                }

                // Element names are matched case-sensitively; when an element repeats, its last
                // occurrence wins.
                if (childNode.Name.Equals("ApplicationId"))
                {
                    applicationId = childNode.InnerText;
                }
                else if (childNode.Name.Equals("Domain"))
                {
                    domain = childNode.InnerText;
                }
                else if (childNode.Name.Equals("Version"))
                {
                    version = childNode.InnerText;
                }
                else if (childNode.Name.Equals("Name"))
                {
                    name = childNode.InnerText;
                }
                else if (childNode.Name.Equals("DisplayName"))
                {
                    displayName = childNode.InnerText;
                }
                else if (childNode.Name.Equals("ShortDisplayName"))
                {
                    shortDisplayName = childNode.InnerText;
                }
                else if (childNode.Name.Equals("SharedDownloadsFeatureEnabled"))
                {
                    // bool.Parse accepts 'true' or 'false' in any letter case, with surrounding
                    // whitespace; other text such as '1' throws FormatException and fails the
                    // whole load.
                    sharedDownloadsFeatureEnabled = bool.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("ReporterSettings"))
                {
                    // Nested descriptors parse their own subtree; without a ReporterSettings
                    // element this stays null, and the ReporterSettings setter later rejects that.
                    reporterSettings = ReporterSettingsDescriptor.InitializeFromXml(childNode);
                }
                else if (childNode.Name.Equals("UXSettings"))
                {
                    uxSettings = UXSettingsDescriptor.InitializeFromXml(childNode);
                }
                else if (childNode.Name.Equals("ComponentDescriptors"))
                {
                    componentDescriptors = childNode;
                }
                else if (childNode.Name.Equals("CustomAttributes"))
                {
                    /* consume this element */
                }
                else if (childNode.Name.Equals("InactiveIfNotUsedDays"))
                {
                    if (childNode.InnerText != null)
                    {
                        // Parsed with the invariant culture. For example, '14' sets 14, '-5'
                        // parses but the setter then discards it, and non-numeric text throws and
                        // fails the load.
                        inactiveIfNotUsedDays = Int32.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else if (childNode.Name.Equals("InternetConnectionMethod"))
                {
                    if (childNode.InnerText != null)
                    {
                        // Enum.Parse with ignoreCase true matches member names in any letter case;
                        // an unknown name throws ArgumentException and fails the load.
                        internetConnectionMethod = (InternetConnectionMethod)Enum.Parse(typeof(InternetConnectionMethod), childNode.InnerText, true);
                    }
                }
                else
                {
                    // Unknown elements are logged as errors but do not stop parsing, so extra
                    // elements are tolerated.
                    mLog.Error(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid node: '{0}', value: '{1}'.", childNode.Name, childNode.InnerText));
                }
            }

            ApplicationDescriptor applicationDescriptor = new ApplicationDescriptor();
            // Values go through the public properties, so each setter's validation and logging
            // run. ApplicationId comes first because the DisplayName setter's null fallback looks
            // up the name by mApplicationId. A missing or non-GUID id throws here.
            applicationDescriptor.ApplicationId = applicationId;
            applicationDescriptor.Domain = domain;
            applicationDescriptor.Name = name;
            // A null display name triggers the installer lookup by id; ShortDisplayName follows,
            // so a null short name copies the resolved display name.
            applicationDescriptor.DisplayName = displayName;
            applicationDescriptor.ShortDisplayName = shortDisplayName;
            applicationDescriptor.Version = version;
            applicationDescriptor.SharedDownloadsFeatureEnabled = sharedDownloadsFeatureEnabled;
            // Throws when the XML had no ReporterSettings element, because SetReporterSettings
            // requires a non-null value.
            applicationDescriptor.ReporterSettings = reporterSettings;
            applicationDescriptor.UXSettings = uxSettings;
            // When the element was absent this passes -1, and the setter ignores that and every
            // other negative, keeping the default of 30.
            applicationDescriptor.InactiveIfNotUsedDays = inactiveIfNotUsedDays;
            applicationDescriptor.InternetConnectionMethod = internetConnectionMethod;

            if (componentDescriptors != null)
            {
                foreach (XmlNode childNode in componentDescriptors.ChildNodes)
                {
                    // Each ComponentDescriptor child receives the domain and version parsed above;
                    // any other child, including a comment, is only logged.
                    if (childNode.Name.Equals("ComponentDescriptor"))
                    {
                        // Adds to the collection created by the field initializer, which is the
                        // same instance the Components getter returns.
                        applicationDescriptor.Components.Add(ComponentDescriptor.InitializeFromXml(childNode, domain, version));
                    }
                    else
                    {
                        mLog.Error(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid node: '{0}', value: '{1}'.", childNode.Name, childNode.InnerText));
                    }
                }
            }

            return applicationDescriptor;
        }
        
        /// <summary>
        /// Passes the application id to the installer helper's product display-name lookup. Any
        /// exception is logged and replaced by a fixed fallback string, so this method itself does
        /// not throw.
        /// </summary>
        private static String GetDisplayName(String applicationId)
        {
            try
            {
                return MsiHelper.GetProductDisplayName(applicationId);
            }
            catch (Exception e)
            {
                mLog.Error(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Failed to get the display name for application '{0}'.", applicationId), e);
                return "Intuit Application";
            }
        }

        /// <summary>
        /// Get/Set the ApplicationId of this ApplicationDescriptor.
        /// </summary>
        public String ApplicationId
        {
            get
            {
                return mApplicationId;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    // Rejections from SetApplicationId are logged and rethrown under the class's
                    // BaseException/GeneralException rule.
                    SetApplicationId(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        /// <summary>
        /// A null, empty or non-GUID value throws before the field changes. Internal code can apply
        /// the rule here without the public logging and wrapping.
        /// </summary>
        internal void SetApplicationId(String value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "ApplicationId");
            ParamValidator.CheckIsGuidFormatB(value, "ApplicationId");
            mApplicationId = value;
        }

        /// <summary>
        /// Get/Set the Collection of ComponentDescriptors.
        /// </summary>
        public Collection<ComponentDescriptor> Components
        {
            get
            {
                return mComponents;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetComponents(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        /// <summary>
        /// No check is made: any collection, including null, replaces the current one, and Register
        /// and Reregister later iterate whatever is stored.
        /// </summary>
        internal void SetComponents(Collection<ComponentDescriptor> value)
        {
            mComponents = value;
        }

        /// <summary>
        /// Get/Set the UXSettingsDescriptor.
        /// </summary>
        public UXSettingsDescriptor UXSettings
        {
            get
            {
                return mUXSettings;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetUXSettings(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        /// <summary>
        /// Null is accepted, unlike for reporter settings.
        /// </summary>
        internal void SetUXSettings(UXSettingsDescriptor value)
        {
            mUXSettings = value;
        }

        /// <summary>
        /// Get/Set the ReporterSettingsDescriptor.
        /// </summary>
        public ReporterSettingsDescriptor ReporterSettings
        {
            get
            {
                return mReporterSettings;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetReporterSettings(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        /// <summary>
        /// Reporter settings may never be null, whether set here, in Initialize or from XML.
        /// </summary>
        internal void SetReporterSettings(ReporterSettingsDescriptor value)
        {
            ParamValidator.CheckIsNotNull(value, "ReporterSettings");
            mReporterSettings = value;
        }

        /// <summary>
        /// Get/Set whether the shared downloads feature is enabled.
        /// </summary>
        public Boolean SharedDownloadsFeatureEnabled
        {
            get
            {
                return mSharedDownloadsFeatureEnabled;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetSharedDownloadsFeatureEnabled(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        internal void SetSharedDownloadsFeatureEnabled(Boolean value)
        {
            mSharedDownloadsFeatureEnabled = value;
        }

        /// <summary>
        /// Used to set what HTTP networking library to use when connecting to AMS/Dashboard to check for updates or pull down manifests.
        /// </summary>
        public InternetConnectionMethod InternetConnectionMethod
        {
            get
            {
                return mInternetConnectionMethod;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetInternetConnectionMethod(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        internal void SetInternetConnectionMethod(InternetConnectionMethod value)
        {
            ParamValidator.CheckIsValidEnum(value, "value");
            mInternetConnectionMethod = value;
        }

        /// <summary>
        /// Get/Set the DisplayName.
        /// </summary>
        public override String DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetDisplayName(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        /// <summary>
        /// A null value is replaced by the installer lookup on mApplicationId, so ApplicationId
        /// must already hold the intended id. If the lookup throws, for instance while the field is
        /// still null, the fixed fallback name is stored.
        /// </summary>
        internal override void SetDisplayName(String value)
        {
            if (value == null)
            {
                base.SetDisplayName(GetDisplayName(mApplicationId));
            }
            else
            {
                base.SetDisplayName(value);
            }
        }

        /// <summary>
        /// Get/Set the ShortDisplayName.
        /// </summary>
        public override String ShortDisplayName
        {
            get
            {
                return base.ShortDisplayName;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetShortDisplayName(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        /// <summary>
        /// Copies the display name as it is now; a later DisplayName change does not update the
        /// short name, so set DisplayName first.
        /// </summary>
        internal override void SetShortDisplayName(String value)
        {
            if (value == null)
            {
                base.SetShortDisplayName(base.DisplayName);
            }
            else
            {
                base.SetShortDisplayName(value);
            }
        }

        /// <summary>
        /// The number of days of inactivity after which an application will no longer
        /// manifest in the ProcessInboundMessages function.
        /// </summary>
        public Int32 InactiveIfNotUsedDays
        {
            get
            {
                return mInactiveIfNotUsedDays;
            }
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);

                    SetInactiveIfNotUsedDays(value);
                }
                catch (Exception e)
                {
                    mLog.Error(e);

                    if (e is BaseException)
                    {
                        throw;
                    }
                    else
                    {
                        throw new GeneralException(e.Message, e);
                    }
                }
            }
        }
        /// <summary>
        /// Negative values are ignored without error and the previous value is kept. Zero is
        /// accepted, and then IsActive returns false for any last-used time that is not in the
        /// future.
        /// </summary>
        internal void SetInactiveIfNotUsedDays(Int32 value)
        {
            if (value >= 0)
            {
                mInactiveIfNotUsedDays = value;
            }
        }
        /// <summary>
        /// Returns whether or not this ApplicationDescriptor is registered.
        /// </summary>
        internal Boolean IsRegistered()
        {
            // Reads the field, so ApplicationId must be set first; a null id fails the validation
            // in the static overload.
            return IsRegistered(mApplicationId);
        }

        /// <summary>
        /// Returns whether or not the specified ApplicationDescriptor is registered.
        /// </summary>
        internal static Boolean IsRegistered(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Returns false without opening a store when no data directory is found for the id.
            string dataDirectory = GetPersistentStoreDirectory(applicationId);
            if (dataDirectory == null) return false;

            DeliveryTargetDataAccessor dal = new DeliveryTargetDataAccessor(dataDirectory);
            return dal.IsDeliveryTargetRegistered(applicationId);                
        }

        /// <summary>
        /// Checks whether or not the database associated with the current application id is up-to-date with the installed variable.
        /// </summary>
        internal static Boolean IsDatabaseInstallOrUpgradeRequired(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            
            string dataDirectory = GetPersistentStoreDirectory(applicationId);
            // No data directory means no store is installed, so an install is required; otherwise
            // any status other than Completed also requires one.
            if (dataDirectory == null) return true;

            // is installation status complete?
            PersistenceManager pm = ApplicationPersistenceManager.Instance;
            return pm.GetPersistentStoreInstallStatus(dataDirectory) != PersistenceManager.PersistentStoreInstallStatus.Completed;
        }

        /// <summary>
        /// Installs or upgrades the database associated with the current application id.
        /// </summary>
        internal void InstallOrUpgradePersistentStore()
        {
            // Uses GetApplicationDataDirectory rather than the FindApplicationDataDirectory lookup
            // used by the query methods, and has no null check, so it does not stop when no
            // existing directory is found.
            string dataDirectory = ClientDirectoryUtilities.GetApplicationDataDirectory(mApplicationId);

            PersistenceManager pm = ApplicationPersistenceManager.Instance;
            pm.InstallOrUpgradePersistentStore(dataDirectory);
        }
        
        /// <summary>
        /// Returns whether or not this ApplicationDescriptor is active.
        /// </summary>
        internal Boolean IsActive()
        {
            // An application without a data directory counts as inactive.
            string dataDirectory = GetPersistentStoreDirectory(mApplicationId);
            if (dataDirectory == null) return false;

            DeliveryTargetDataAccessor dal = new DeliveryTargetDataAccessor(dataDirectory);
            DateTime lastUsedDate = dal.GetLastUsedDateTime(mApplicationId);

            // TimeSpan.Days counts whole days and drops the remainder, and the time comes from
            // local DateTime.Now. With the default of 30, a last use 29 days 23 hours ago gives
            // Days 29, so the application is active; 30 days 1 hour gives Days 30, so it is
            // inactive.
            TimeSpan span = DateTime.Now.Subtract(lastUsedDate);
            return (span.Days < InactiveIfNotUsedDays);
        }

        /// <summary>
        /// Returns whether or not this ApplicationDescriptor is installed.
        /// </summary>
        internal Boolean IsInstalled()
        {
            return IsInstalled(mApplicationId);
        }

        /// <summary>
        /// Returns whether or not the specified ApplicationDescriptor is installed.
        /// </summary>
        internal static Boolean IsInstalled(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Installation state comes from the installer helper keyed by the application id,
            // separate from the registration kept in the data store.
            return MsiHelper.IsProductInstalled(applicationId);
        }

        /// <summary>
        /// Register ApplicationDescriptor.
        /// </summary>
        internal void Register()
        {
            // create a DAL
            string dataDirectory = ClientDirectoryUtilities.GetApplicationDataDirectory(mApplicationId);
            DeliveryTargetDataAccessor dal = new DeliveryTargetDataAccessor(dataDirectory);

            // remove all old outbound messages
            ClearOipMessages(dataDirectory, ChannelIdFromServer);
            // Outbound messages are cleared for the application's own channel and then for each
            // component's channel before the registration is written, so stale messages from an
            // earlier registration are dropped. When the directory does not exist yet,
            // ClearOipMessages returns without doing anything.
            foreach (ComponentDescriptor componentDescriptor in mComponents)
            {
                ClearOipMessages(dataDirectory, componentDescriptor.ChannelIdFromServer);
            }

            // make changes
            dal.RegisterDeliveryTarget(this);

            // create the file containing the application's display name
            CreateAppDisplayNameFile(dataDirectory);
        }

        /// <summary>
        /// Writes the name from the installer lookup, not the DisplayName property, so a custom
        /// DisplayName does not appear in the file. Names longer than 60 characters are cut; a
        /// 75-character name keeps its first 60.
        /// </summary>
        private void CreateAppDisplayNameFile(String dataDirectory)
        {
            try
            {
                // get display name
                String displayName = GetDisplayName(ApplicationId);

                // truncate it
                if (displayName.Length > 60) displayName = displayName.Substring(0, 60);

                // write out a text file with the display name
                string appDisplayNameFilePath = Path.Combine(dataDirectory, "AppDisplayName.txt");
                // WriteAllText creates or overwrites the file; any failure is logged and
                // swallowed, so registration still completes.
                File.WriteAllText(appDisplayNameFilePath, displayName);
            }
            catch (Exception e)
            {
                // if something fails writing out this file, it will not affect anything else
                mLog.Error("Error writing out app display name file", e);
            }
        }

        /// <summary>
        /// Reregister ApplicationDescriptor.
        /// </summary>
        internal void Reregister()
        {
            // create a DAL
            string dataDirectory = ClientDirectoryUtilities.GetApplicationDataDirectory(mApplicationId);
            DeliveryTargetDataAccessor dal = new DeliveryTargetDataAccessor(dataDirectory);

            // remove all old outbound messages
            foreach (ComponentDescriptor componentDescriptor in mComponents)
            {
                // Only components not yet registered under this application have their channel
                // messages cleared, so pending messages for existing components survive; unlike in
                // Register, the application's own channel is left untouched.
                if (dal.IsDeliveryTargetRegistered(mApplicationId, componentDescriptor.GetComponentId()) == false)
                {
                    ClearOipMessages(dataDirectory, componentDescriptor.ChannelIdFromServer);
                }
            }

            // make changes
            dal.ReregisterDeliveryTarget(this);
            // Refreshes the display-name file after the registration update, with the same
            // swallowed-error handling as Register.
            CreateAppDisplayNameFile(dataDirectory);
        }

        /// <summary>
        /// Clearing is skipped when the directory is missing, as on a first registration, so
        /// MessageManager is only created for an existing directory.
        /// </summary>
        private static void ClearOipMessages(String dataDirectory, String channelId)
        {
            if (Directory.Exists(dataDirectory) == false)
            {
                return;
            }

            MessageManager manager = new MessageManager();
            manager.ClearMessages(dataDirectory, channelId);
        }

        /// <summary>
        /// Unregister ApplicationDescriptor.
        /// </summary>
        internal void Unregister()
        {
            // get the DAL
            string dataDirectory = GetExistingPersistentStoreDirectory(mApplicationId);
            // GetExistingPersistentStoreDirectory throws ApplicationNotRegisteredException when no
            // directory exists, so unregistering an unknown application fails rather than doing
            // nothing.
            DeliveryTargetDataAccessor dal = new DeliveryTargetDataAccessor(dataDirectory);

            // make changes
            dal.UnregisterDeliveryTarget(mApplicationId);
        }

        /// <summary>
        /// A plain text search: the first start tag and the first end tag bound the id, which is
        /// then trimmed of whitespace. A tag written with attributes or inner spaces is not found.
        /// </summary>
        private static String ExtractApplicationId(String xml)
        {
            // need to find the app id
            // don't use xml because it relies on xml being well-formed
            String startTag = "<ApplicationId>";
            // For '<A><ApplicationId>X</ApplicationId></A>', the start tag is at index 3 and its
            // length is 15, so start becomes 18; end is 19, and the result is 'X'.
            Int32 start = xml.IndexOf("<ApplicationId>") + startTag.Length;
            String endTag = "</ApplicationId>";
            Int32 end = xml.IndexOf(endTag);

            // If the end tag is missing, end is -1 and Substring throws
            // ArgumentOutOfRangeException, which the public callers wrap. If the start tag is
            // missing, start becomes 14 and the slice either throws or returns unrelated text.
            string applicationId = xml.Substring(start, end - start).Trim();

            mLog.Debug("Returning ApplicationId = " + applicationId);

            return applicationId;
        }

        /// <summary>
        /// Directory.Exists returns false for a null path, so an id for which no directory was
        /// found also ends in ApplicationNotRegisteredException.
        /// </summary>
        internal static String GetExistingPersistentStoreDirectory(String applicationId)
        {
            String dataDirectory = GetPersistentStoreDirectory(applicationId);
            if (!Directory.Exists(dataDirectory)) throw new ApplicationNotRegisteredException(applicationId);
            return dataDirectory;
        }

        /// <summary>
        /// Null means FindApplicationDataDirectory found no directory for the id; callers treat
        /// that as not registered, not active, or needing an install.
        /// </summary>
        internal static String GetPersistentStoreDirectory(String applicationId)
        {
            String dataDirectory = ClientDirectoryUtilities.FindApplicationDataDirectory(applicationId);
            if (dataDirectory == null) return null;
            return dataDirectory;
        }
    }
}
