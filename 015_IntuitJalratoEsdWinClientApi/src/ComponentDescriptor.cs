using System;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
    /// <summary>
    /// Describes a component that can be installed or updated by ESD.
    /// </summary>
    public sealed class ComponentDescriptor : DeliveryTarget
    {
        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors
        /// <summary>
        /// This constructor leaves every field unset, so InitializeFromXml must assign all required
        /// values through the validating setters.
        /// </summary>
        private ComponentDescriptor()
        {
            // Private constructor needed for serialization.
        }

        /// <summary>
        /// Creates and initializes the component descriptor.
        /// </summary>
        /// <param name="componentId">The MSI GUID of the installed component..</param>
        /// <param name="domain">The component domain. The value must match the domain used when
        /// building and updating the component with an update manifest. The value can be accessed
        /// with the {domain} variable then building and updating the component.</param>
        /// <param name="name">The component name. The value must match the name used when
        /// building and updating the component with an update manifest. The value can be accessed
        /// with the {name} variable then building and updating the component.</param>
        /// <param name="displayName">The display name for the component. The user manifests the
        /// GUI display name in the Component Selection dialog box. The value can be accessed with
        /// the {displayName} variable then building and updating the component.</param>
        /// <param name="version">The component version. The value must match the version used when
        /// building and updating the component with an update manifest. The value can be accessed
        /// with the {version} variable then building and updating the component.</param>
        /// <exception cref="ArgumentNullException">This exception is thrown when the <paramref
        /// name="componentId"/> is null.</exception>
        /// <exception cref="ArgumentException">This exception is thrown when the <paramref
        /// name="componentId"/>, <paramref name="domain"/>, <paramref name="name"/>, or <paramref
        /// name="version"/> is an empty string.</exception>
        public ComponentDescriptor(
            string componentId,
            string domain,
            string name,
            string displayName,
            string version)
        {
            // Constructor failures are rethrown unchanged if they already derive from
            // BaseException. Any other exception is wrapped in GeneralException, so callers see
            // only ESD exception types. The same pattern is used in every public member below.
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(),
                    new object[] { componentId,
                        domain,
                        name,
                        displayName,
                        version });

                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");
                ParamValidator.CheckIsNotNullOrEmptyString(domain, "domain");
                ParamValidator.CheckIsNotNullOrEmptyString(name, "name");
                // The display name is not validated here, because a null display name falls back
                // to the component name.
                ParamValidator.CheckIsNotNullOrEmptyString(version, "version");

                // Name must be assigned before the display name is set, because SetDisplayName
                // reads this.Name when its value is null.
                this.Domain = domain;
                this.Name = name;
                this.SetDisplayName(
                    displayName != null ? displayName : name);
                this.Version = version;
                mComponentId = componentId;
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

        private string mComponentId;
        /// <summary>
        /// The regex is built lazily and the null check is not locked, so two threads can each
        /// build one. That does no harm, because the two patterns are identical.
        /// </summary>
        private static Regex mGuidRegex;
        private bool mEnabled = true;

        internal string GetComponentId()
        {
            return mComponentId;
        }

        /// <summary>
        /// Specifies The MSI GUID of the installed component.
        /// </summary>
        public string ComponentId
        {
            get
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                return this.GetComponentId();
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });

                    this.SetComponentId(value);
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

        internal void SetComponentId(string value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(value, "ComponentId");
            mComponentId = value;
        }

        internal bool GetEnabled()
        {
            return mEnabled;
        }

        /// <summary>
        /// Allows the component to be added to the Component Selection dialog box.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.GetEnabled();
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });

                    this.SetEnabled(value);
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

        internal void SetEnabled(bool value)
        {
            mEnabled = value;
        }

        internal bool IsInstalled()
        {
            return IsInstalled(mComponentId);
        }
        /// <summary>
        /// Returns true for any id that is not GUID-shaped, without querying MSI. A non-GUID
        /// component id is therefore always reported as installed.
        /// </summary>
        internal static bool IsInstalled(string componentId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // The assumption that we'll never have the MSI GUID value be anything other than a
            // GUID should hold true as it has always held in the past.
            if (GuidRegex.IsMatch(componentId))
            {
                return MsiHelper.IsProductInstalled(componentId);
            }
            else
            {
                return true;
            }
        }

        private static Regex GuidRegex
        {
            get
            {
                if (mGuidRegex == null)
                {
                    // Accepts a 8-4-4-4-12 hex GUID, with or without braces. Because each brace is
                    // optional on its own, one-sided braces such as "{...-...". also match.
                    mGuidRegex = new Regex(
                        @"^(\{){0,1}[0-9a-fA-F]{8}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{12}(\}){0,1}$",
                        RegexOptions.Compiled);
                }
                return mGuidRegex;
            }
        }

        /// <summary>
        /// Specifies the Automatic Update Setting for a component.
        /// </summary>
        public Configuration.AutomaticUpdateSetting? AutomaticUpdateSetting
        {
            get
            {
                return mAutomaticUpdateSetting;
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });

                    this.SetAutomaticUpdateSetting(value);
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
        private Configuration.AutomaticUpdateSetting? mAutomaticUpdateSetting;

        /// <summary>
        /// Sets the Automatic Update Setting for a component
        /// </summary>
        /// <param name="value">New Component AutomaticUpdateSetting</param>
        internal void SetAutomaticUpdateSetting(Configuration.AutomaticUpdateSetting? value)
        {
            // A null value means that no setting is chosen. Only a non-null value must be a
            // defined enum member.
            if (value.HasValue)
            {
                ParamValidator.CheckIsValidEnum(value.Value, "AutomaticUpdateSetting");
            }
            mAutomaticUpdateSetting = value;
        }

        #region DeliveryTarget property overrides
        /// <summary>
        /// Specifies the Display name of a component.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), new object[] { value });

                    this.SetDisplayName(value);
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
        /// Sets the Display name of a component.
        /// </summary>
        /// <param name="value">Component display name</param>
        internal override void SetDisplayName(string value)
        {
            /*
            Since the new component descriptor type is being used for this api 
            and passing null for display name is allowed match the table value 
            to the component name.
            */
            if (value == null)
            {
                base.SetDisplayName(this.Name);
            }
            else
            {
                base.SetDisplayName(value);
            }
        }
        #endregion

        internal static ComponentDescriptor InitializeFromXml(XmlNode root, string domain, string version)
        {
            string newComponentId = null;
            string newName = null;
            string newDisplayName = null;
            bool newEnabled = true;
            AutomaticUpdateSetting? newAutomaticUpdateSetting = null;

            // Child elements may appear in any order. If an element repeats, the last one wins.
            // Unknown elements are logged and skipped, and do not cause a failure.
            foreach (XmlNode xmlNode in root.ChildNodes)
            {
                if (xmlNode.NodeType == XmlNodeType.Comment)
                {
                    mLog.Debug(String.Format(CultureInfo.InvariantCulture, @"Ignoring comment: '{0}'", xmlNode.InnerText));
                    continue;
                }
                switch (xmlNode.Name)
                {
                    case "ComponentId":
                        newComponentId = xmlNode.InnerText;
                        break;
                    case "Name":
                        newName = xmlNode.InnerText;
                        break;
                    case "DisplayName":
                        newDisplayName = xmlNode.InnerText;
                        break;
                    case "Enabled":
                        // Boolean.Parse accepts only "True" or "False", in any letter case and
                        // with surrounding white space allowed. Anything else throws
                        // FormatException, which ends the whole load.
                        newEnabled = Boolean.Parse(xmlNode.InnerText);
                        break;
                    case "AutomaticUpdateSetting":
                        // The enum parse ignores case. A name that is not defined, or an empty
                        // value, throws and ends the load.
                        newAutomaticUpdateSetting =
                            (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting),
                            xmlNode.InnerText, true);
                        break;
                    default:
                        mLog.Error(String.Format(CultureInfo.InvariantCulture,
                            @"Invalid node: '{0}', value: '{1}'.",
                            xmlNode.Name, xmlNode.InnerText));
                        break;
                }
            }

            // The properties are set in this order so that Name is assigned before DisplayName,
            // which lets a missing DisplayName element fall back to Name. A missing ComponentId or
            // Name fails validation in its setter and is wrapped in GeneralException.
            ComponentDescriptor componentDescriptor = new ComponentDescriptor();
            componentDescriptor.ComponentId = newComponentId;
            componentDescriptor.Domain = domain;
            componentDescriptor.Name = newName;
            componentDescriptor.DisplayName = newDisplayName;
            componentDescriptor.Version = version;
            componentDescriptor.Enabled = newEnabled;
            componentDescriptor.AutomaticUpdateSetting = newAutomaticUpdateSetting;

            return componentDescriptor;
        }

        /// <summary>
        /// Queries the persistent store for the application without loading the full application
        /// descriptor.
        /// </summary>
        internal static bool IsRegistered(string applicationId, string componentId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            string persistentStoreDirectory = ApplicationDescriptor.GetPersistentStoreDirectory(applicationId);
            DeliveryTargetDataAccessor deliveryAccessor = new DeliveryTargetDataAccessor(persistentStoreDirectory);
            return deliveryAccessor.IsDeliveryTargetRegistered(applicationId, componentId);
        }

        /// <summary>
        /// Creates a component descriptor from its unique application and component id.
        /// </summary>
        /// <param name="applicationId">The unique application id.</param>
        /// <param name="componentId">The unique component id for the specified application</param>
        /// <exception cref="ComponentNotRegisteredException">The exception that is thrown when the
        /// component is not registered for the application.</exception>
        internal static ComponentDescriptor FromDatabase(string applicationId, string componentId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            ApplicationDescriptor appDescriptor = ApplicationDescriptor.FromDatabase(applicationId);
            // Performs a linear scan with ordinal, case-sensitive matching, so GUIDs that differ
            // only in letter case do not match. The first match wins.
            foreach (ComponentDescriptor compDescriptor in appDescriptor.Components)
            {
                if (compDescriptor.GetComponentId().Equals(componentId))
                {
                    return compDescriptor;
                }
            }
            throw new ComponentNotRegisteredException(applicationId, componentId);
        }
    }
}
