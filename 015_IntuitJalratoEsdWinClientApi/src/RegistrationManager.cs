/*
 * Keeps an application and its components registered on the local machine and reports when
 * registration has to be run again. Register installs or upgrades the persistent store, registers
 * or reregisters the descriptor, then writes the app.config settings and the executing assembly's
 * version into the application's settings. IsRegistrationRequired compares the store, the
 * registration, those settings and that version with the current state, and returns true at the
 * first mismatch. Both Register and a registered IsRegistrationRequired record a last-used time
 * and start one per-application timer, kept in a static dictionary under a lock, that refreshes
 * that time. Unregister cancels the target's unfinished download jobs before removing its
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using System.Timers;

namespace Intuit.Jalrato.Esd.WinClient.Api
{
    public static class RegistrationManager
    {
        /// <summary>
        /// Timer interval in milliseconds: 24 h × 3,600 s × 1,000 ms = 86,400,000.
        /// </summary>
        private const int EVERY_24_HOURS = 86400000;

        /// <summary>
        /// appSettings keys read from the host application's config file by SaveConfigSettings,
        /// ConfigSettingsHaveChanged and GetAppSettingAsBool.
        /// </summary>
        private const string
            sMessageServerKeyName = "Esd.MessageServer",
            sMetricsServerKeyName = "Esd.MetricsServer",
            sInstallLoggingModeKeyName = "Esd.InstallLoggingMode",
            sServerLoggingModeKeyName = "Esd.ServerLoggingMode",
            sEnableAuthorPhaseKeyName = "Esd.EnableAuthorPhase",
            sEnableTestPhaseKeyName = "Esd.EnableTestPhase",
            sEnableVerifiedPhaseKeyName = "Esd.EnableVerifiedPhase",
            sEnableLivePhaseKeyName = "Esd.EnableLivePhase";

        /// <summary>
        /// Logger for RegistrationManager, looked up through reflection on the declaring type of
        /// the static field initializer.
        /// </summary>
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// One timer per application id, shared by every caller in the process; guarded by
        /// mTimerLock in StartTimer and StopAndRemoveTimer.
        /// </summary>
        private static Dictionary<string, UpdateLastUsedDateTimeTimer> mTimerDictionary =
            new Dictionary<string, UpdateLastUsedDateTimeTimer>();

        /// <summary>
        /// Read only when a timer is constructed, so a change affects timers created afterwards and
        /// leaves running ones at their old interval.
        /// </summary>
        private static int mUpdateLastUsedDateTimeTimerInterval = EVERY_24_HOURS;

        /// <summary>
        /// Within this class it is assigned only by IsRegistrationRequired, after the id has passed
        /// validation; Register does not set it.
        /// </summary>
        internal static string CachedApplicationId { get; set; }

        /// <summary>
        /// When debugging, this makes it more convenient to change the interval to less than the default 24 hours
        /// </summary>
        internal static int UpdateLastUsedDateTimeTimerInterval
        {
            get { return mUpdateLastUsedDateTimeTimerInterval; }
            set { mUpdateLastUsedDateTimeTimerInterval = value; }
        }
        /// <summary>
        /// Serializes adds and removes on mTimerDictionary, because Dictionary is not safe for
        /// concurrent writers.
        /// </summary>
        private static readonly object mTimerLock = new object();

        static RegistrationManager()
        {
            try
            {
                System.IO.File.Exists("Intuit.Jalrato.Esd.WinClient.Api.UsageLock.dll");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers the application/component with ESD. This should be called by application developer or 
        /// the installer (Engine.dll) whenever the application/component is upgraded or installed.
        /// </summary>
        public static void Register(ApplicationDescriptor descriptor)
        {
            try
            {
                // Every public method follows the same pattern: log the call, validate the
                // arguments, and on failure log and rethrow BaseException as is, wrapping anything
                // else in GeneralException.
                mLog.Method(MethodBase.GetCurrentMethod(), descriptor);
                ParamValidator.CheckIsNotNull(descriptor, "descriptor");

                // Taken before the store work, so the logged registration spans everything up to
                // LogRegistrationEvent, settings writes included.
                DateTime startDateTime = DateTime.Now;
                bool trueInstall = false;

                // The presence of the database indicates that installation has ocurred at least once and all we need to
                // do is upgrade the database.
                descriptor.InstallOrUpgradePersistentStore();

                // Only a first-time registration sets trueInstall, and only that case gets a
                // registration activity record; an already registered descriptor is reregistered
                // instead.
                if (!descriptor.IsRegistered())
                {
                    mLog.Debug("Registering application");
                    descriptor.Register();
                    trueInstall = true;
                }
                else
                {
                    mLog.Debug("Reregistering application");
                    descriptor.Reregister();
                }

                // Failures here are logged and swallowed inside the call, so a last-used update
                // error does not stop the settings from being saved.
                UpdateLastUsedDateTimeAndStartTimer(descriptor.ApplicationId);

                // Settings and client version are written after the registration step, so a failed
                // registration leaves the old values and IsRegistrationRequired keeps returning
                // true.
                SaveConfigSettings(descriptor.ApplicationId);
                SaveClientVersion(descriptor.ApplicationId);
                InvalidateHelpSystem(descriptor.ApplicationId);

                if (trueInstall)
                {
                    // Runs last; its own errors are only logged, so a logging failure never fails
                    // a registration that has already completed.
                    LogRegistrationEvent(descriptor, startDateTime);
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        private static void LogRegistrationEvent(ApplicationDescriptor descriptor, DateTime startDateTime)
        {
            try
            {
                // Reads whether this application sends metrics; the nullable result is passed
                // unchanged into the activity record.
                DeliveryTargetDataAccessor clientDataAccessor =
                    new DeliveryTargetDataAccessor(
                        ApplicationDescriptor.GetExistingPersistentStoreDirectory(descriptor.ApplicationId));
                bool? isMetricsSender = clientDataAccessor.GetIsMetricsSender(descriptor.ApplicationId);

                DeliveryPackageDataAccessor dataAccessor =
                    new DeliveryPackageDataAccessor(
                        ApplicationDescriptor.GetExistingPersistentStoreDirectory(descriptor.ApplicationId));
                dataAccessor.LogRegistrationActivity(descriptor.ApplicationId, startDateTime, DateTime.Now, isMetricsSender);
            }
            catch (Exception e)
            {
                mLog.Error("Error logging registration event", e);
            }
        }

        /// <summary>
        /// Checks if the application requires registration. This method should be 
        /// called by application developer to check if registration is required or not, 
        /// since registration can invoke UAC.
        /// </summary>
        public static bool IsRegistrationRequired(string applicationId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId);
                // The checks below run in a fixed order and the method returns at the first one
                // that asks for registration: store install or upgrade, missing registration,
                // changed config settings, changed client version.
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

                CachedApplicationId = applicationId;

                // Checked before IsRegistered, so a store that still needs installing or upgrading
                // is reported before the registration tables are consulted.
                if (ApplicationDescriptor.IsDatabaseInstallOrUpgradeRequired(applicationId))
                {
                    mLog.Debug("Registration Required - IsDatabaseInstallOrUpgradeRequired was true");
                    return true;
                }

                if (!ApplicationDescriptor.IsRegistered(applicationId))
                {
                    mLog.Debug("Registration Required - IsRegistered was false");
                    return true;
                }

                // Side effect on a query: once the application is known to be registered, its
                // last-used time is written and its timer is started even when the result is
                // false.
                UpdateLastUsedDateTimeAndStartTimer(applicationId);

                // SaveConfigSettings and SaveClientVersion write the values these two checks
                // compare against, so after Register they match until the app.config or the
                // executing assembly's version changes.
                if (ConfigSettingsHaveChanged(applicationId))
                {
                    mLog.Debug("Registration Required - ConfigSettingsHaveChanged was true");
                    return true;
                }

                if (ClientVersionHasChanged(applicationId))
                {
                    mLog.Debug("Registration Required - ClientVersionHasChanged was true");
                    return true;
                }

                mLog.Debug("Registration not required");
                return false;

            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// IsRegistrationRequired : returns true if registration required
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="componentId"></param>
        /// <returns></returns>
        public static bool IsRegistrationRequired(string applicationId, string componentId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentId);
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                // The application-level checks run first, with their side effects; the component
                // registration is consulted only when the application itself needs nothing.
                if (IsRegistrationRequired(applicationId))
                {
                    return true;
                }

                // Result is the negation of the component's registration, so an unregistered
                // component reports true.
                bool isRegistrationRequired = !ComponentDescriptor.IsRegistered(applicationId, componentId);
                mLog.Debug("IsRegistrationRequired = " + isRegistrationRequired);

                return isRegistrationRequired;
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// This method unregisters the application.
        /// </summary>
        public static void Unregister(string applicationId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId);
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

                // An application that is not registered is not an error; the call only logs and
                // returns.
                if (ApplicationDescriptor.IsRegistered(applicationId))
                {
                    mLog.Debug("Unregistering application");
                    // Loaded from the database before Unregister so its Components list is still
                    // there when the jobs are cancelled.
                    ApplicationDescriptor descriptor = ApplicationDescriptor.FromDatabase(applicationId);
                    // Jobs are cancelled before the registration is removed;
                    // CancelUnfinishedDownloadJobs adds every component of the application to the
                    // cancellation list.
                    CancelUnfinishedDownloadJobs(descriptor, applicationId);
                    descriptor.Unregister();
                    // Removes the dictionary entry, so a later registration of the same id gets a
                    // new timer from StartTimer.
                    StopAndRemoveTimer(applicationId);
                }
                else
                {
                    mLog.Debug("Application not registered - nothing to unregister");
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// This method unregisters the Component.
        /// </summary>
        public static void Unregister(string applicationId, string componentId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentId);
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                string persistentStoreDirectory =
                    ApplicationDescriptor.GetPersistentStoreDirectory(applicationId);
                DeliveryTargetDataAccessor dsClient = new DeliveryTargetDataAccessor(persistentStoreDirectory);

                // An unregistered component only logs; unlike DisableComponent, it throws no
                // ComponentNotRegisteredException.
                if (dsClient.IsDeliveryTargetRegistered(applicationId, componentId))
                {
                    mLog.Debug("Unregistering component");
                    ComponentDescriptor componentDescriptor = ComponentDescriptor.FromDatabase(applicationId, componentId);
                    // Cancels only this component's jobs; an application's own jobs and timer are
                    // left alone.
                    CancelUnfinishedDownloadJobs(componentDescriptor, applicationId);
                    dsClient.UnregisterDeliveryTarget(applicationId, componentId);
                }
                else
                {
                    mLog.Debug("Component not registered - nothing to unregister");
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// Gets the component enabled status
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="componentId"></param>
        /// <returns></returns>
        public static bool IsComponentEnabled(string applicationId, string componentId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentId);
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                string persistentStoreDirectory =
                    ApplicationDescriptor.GetPersistentStoreDirectory(applicationId);
                DeliveryTargetDataAccessor dsClient = new DeliveryTargetDataAccessor(persistentStoreDirectory);

                // Reads the stored flag directly; no application-level registration check is made
                // first.
                bool isComponentEnabled = dsClient.IsComponentEnabled(applicationId, componentId);
                mLog.Debug("IsComponentEnabled = " + isComponentEnabled);

                return isComponentEnabled;
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// Enables a component if it is disabled
        /// </summary>
        public static void EnableComponent(string applicationId, string componentId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentId);
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                string persistentStoreDirectory =
                    ApplicationDescriptor.GetPersistentStoreDirectory(applicationId);
                DeliveryTargetDataAccessor dsClient = new DeliveryTargetDataAccessor(persistentStoreDirectory);

                // No registration check is made here; how an unregistered component is handled is
                // up to SetComponentEnabled.
                dsClient.SetComponentEnabled(applicationId, componentId, true);
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// Disables a component if it is enabled
        /// </summary>
        public static void DisableComponent(string applicationId, string componentId)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), applicationId, componentId);
                ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
                ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

                string persistentStoreDirectory =
                    ApplicationDescriptor.GetPersistentStoreDirectory(applicationId);
                DeliveryTargetDataAccessor dsClient = new DeliveryTargetDataAccessor(persistentStoreDirectory);

                // Disabling requires the component to be registered, because the descriptor loaded
                // below is needed to cancel its download jobs.
                if (!dsClient.IsDeliveryTargetRegistered(applicationId, componentId))
                {
                    throw new ComponentNotRegisteredException(applicationId, componentId);
                }

                ComponentDescriptor componentDescriptor = ComponentDescriptor.FromDatabase(applicationId, componentId);
                // Jobs are cancelled before the flag is cleared, so no unfinished download for the
                // component stays queued while it is disabled.
                CancelUnfinishedDownloadJobs(componentDescriptor, applicationId);
                dsClient.SetComponentEnabled(applicationId, componentId, false);
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                else
                    throw new GeneralException(e.Message, e);
            }
        }

        private static void SaveClientVersion(string applicationId)
        {
            // Version.ToString gives the major.minor.build.revision form when all four parts are
            // set; ClientVersionHasChanged builds the same string for its comparison.
            string clientVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            ApplicationSettings settings = ConfigurationManager.GetSettings(applicationId);
            settings.ClientVersion = clientVersion;
        }

        /// <summary>
        /// Invalidates the Help system so it gets copied into place again on the next Help request.
        /// </summary>
        /// <param name="applicationId"></param>
        private static void InvalidateHelpSystem(string applicationId)
        {
            string persistentStoreDirectory = ApplicationDescriptor.GetPersistentStoreDirectory(applicationId);
            // Deleting this file is the whole invalidation; a missing file is left as it is, so
            // repeated registrations do not fail here.
            string helpVersionFile = System.IO.Path.Combine(persistentStoreDirectory, "Help\\HelpVersion.txt");
            if (System.IO.File.Exists(helpVersionFile))
            {
                System.IO.File.Delete(helpVersionFile);
            }
        }

        private static bool ClientVersionHasChanged(string applicationId)
        {
            string clientVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            ApplicationSettings settings = ConfigurationManager.GetSettings(applicationId);

            // Plain string comparison, so any difference in the assembly version, including the
            // revision, counts as a change.
            if (settings.ClientVersion != clientVersion)
            {
                return true;
            }
            return false;
        }

        private static void SaveConfigSettings(string applicationId)
        {
            // Each setting is assigned to this settings object in turn; an exception partway
            // through leaves the earlier assignments in place.
            ApplicationSettings settings = ConfigurationManager.GetSettings(applicationId);

            string messageServer = System.Configuration.ConfigurationManager.AppSettings[sMessageServerKeyName];
            mLog.Debug("Esd.MessageServer='" + messageServer + "'");

            // A present key overwrites the stored server. An absent key leaves the stored value
            // untouched and is accepted only when ApplicationSettings has a default server;
            // otherwise RequiredConfigEntryMissingException is thrown.
            if (messageServer != null)
            {
                settings.MessageServer = messageServer;
            }
            else
            {
                if (ApplicationSettings.DefaultMessageServer == null)
                {
                    throw new RequiredConfigEntryMissingException(sMessageServerKeyName);
                }
            }

            string metricsServer = System.Configuration.ConfigurationManager.AppSettings[sMetricsServerKeyName];
            mLog.Debug("Esd.MetricsServer='" + metricsServer + "'");

            // Same rule as the message server: present overwrites, absent needs a non-null default
            // or throws.
            if (metricsServer != null)
            {
                settings.MetricsServer = metricsServer;
            }
            else
            {
                if (ApplicationSettings.DefaultMetricsServer == null)
                {
                    throw new RequiredConfigEntryMissingException(sMetricsServerKeyName);
                }
            }

            string installationLoggingMode = System.Configuration.ConfigurationManager.AppSettings[sInstallLoggingModeKeyName];
            mLog.Debug("Config setting Esd.InstallLoggingMode='" + installationLoggingMode + "'");

            // An absent key stores None. An unknown name makes Enum.Parse
            // throw, which aborts the rest of the save.
            if (installationLoggingMode != null)
            {
                settings.InstallLoggingMode = (Core.Specific.Installation.InstallLoggingMode)Enum.Parse(typeof(Core.Specific.Installation.InstallLoggingMode), installationLoggingMode, true);
            }
            else
            {
                settings.InstallLoggingMode = Core.Specific.Installation.InstallLoggingMode.None;
            }

            string serverLoggingMode = System.Configuration.ConfigurationManager.AppSettings[sServerLoggingModeKeyName];
            mLog.Debug("Config setting Esd.ServerLoggingMode='" + serverLoggingMode + "'");

            // Parsed ignoring case like the install mode, and an unknown name throws the same way;
            // an absent key stores None.
            if (serverLoggingMode != null)
            {
                settings.ServerLoggingMode = (ServerLoggingMode)Enum.Parse(typeof(ServerLoggingMode), serverLoggingMode, true);
            }
            else
            {
                settings.ServerLoggingMode = ServerLoggingMode.None;
            }

            // The raw value is logged before parsing, so a value that GetAppSettingAsBool rejects
            // still shows in the log next to the default that was stored.
            mLog.Debug("Config setting Esd.EnableAuthorPhase='" + System.Configuration.ConfigurationManager.AppSettings[sEnableAuthorPhaseKeyName] + "'");
            bool authorPhaseSupported = GetAppSettingAsBool(sEnableAuthorPhaseKeyName, false);
            settings.AuthorPhaseSupported = authorPhaseSupported;

            mLog.Debug("Config setting Esd.EnableTestPhase='" + System.Configuration.ConfigurationManager.AppSettings[sEnableTestPhaseKeyName] + "'");
            bool testPhaseSupported = GetAppSettingAsBool(sEnableTestPhaseKeyName, false);
            settings.TestPhaseSupported = testPhaseSupported;

            mLog.Debug("Config setting Esd.EnableVerifiedPhase='" + System.Configuration.ConfigurationManager.AppSettings[sEnableVerifiedPhaseKeyName] + "'");
            bool verifiedPhaseSupported = GetAppSettingAsBool(sEnableVerifiedPhaseKeyName, false);
            settings.VerifiedPhaseSupported = verifiedPhaseSupported;

            mLog.Debug("Config setting Esd.EnableLivePhase='" + System.Configuration.ConfigurationManager.AppSettings[sEnableLivePhaseKeyName] + "'");
            // Live is the only phase that defaults to true; a missing or unparsable
            // Esd.EnableLivePhase leaves it supported.
            bool livePhaseSupported = GetAppSettingAsBool(sEnableLivePhaseKeyName, true);
            settings.LivePhaseSupported = livePhaseSupported;

        }

        /// <summary>
        /// Only keys that are present are compared with the stored settings. A missing
        /// Esd.MessageServer or Esd.MetricsServer never counts as a change. A missing logging mode
        /// counts as a change unless the stored mode is None, which is what SaveConfigSettings
        /// stores when the key is absent.
        /// </summary>
        private static bool ConfigSettingsHaveChanged(string applicationId)
        {
            ApplicationSettings settings = ConfigurationManager.GetSettings(applicationId);

            string messageServer = System.Configuration.ConfigurationManager.AppSettings[sMessageServerKeyName];

            // Server names are compared with ordinary case-sensitive string equality, so a server
            // name that differs only in case counts as a change.
            if (messageServer != null)
            {
                if (settings.MessageServer != messageServer)
                {
                    mLog.Debug("Esd.MessageServer has changed");
                    return true;
                }
            }

            string metricsServer = System.Configuration.ConfigurationManager.AppSettings[sMetricsServerKeyName];

            if (metricsServer != null)
            {
                if (settings.MetricsServer != metricsServer)
                {
                    mLog.Debug("Esd.MetricsServer has changed");
                    return true;
                }
            }

            string installationLoggingMode = System.Configuration.ConfigurationManager.AppSettings[sInstallLoggingModeKeyName];

            if (installationLoggingMode == null)
            {
                if (settings.InstallLoggingMode != Core.Specific.Installation.InstallLoggingMode.None)
                {
                    mLog.Debug("Esd.InstallLoggingMode has changed");
                    return true;
                }
            }
            else if (settings.InstallLoggingMode.ToString().ToLower() != installationLoggingMode.ToLower())
            {
                mLog.Debug("Esd.InstallLoggingMode has changed");
                return true;
            }

            string serverLoggingMode = System.Configuration.ConfigurationManager.AppSettings[sServerLoggingModeKeyName];

            if (serverLoggingMode == null)
            {
                if (settings.ServerLoggingMode != ServerLoggingMode.None)
                {
                    mLog.Debug("Esd.ServerLoggingMode has changed");
                    return true;
                }
            }
            else if (settings.ServerLoggingMode.ToString().ToLower() != serverLoggingMode.ToLower())
            {
                mLog.Debug("Esd.ServerLoggingMode has changed");
                return true;
            }

            // Phase flags go through GetAppSettingAsBool with the same defaults SaveConfigSettings
            // uses, so a missing or unparsable key is compared as that default, not as a change.
            bool authorPhaseSupported = GetAppSettingAsBool(sEnableAuthorPhaseKeyName, false);

            if (settings.AuthorPhaseSupported != authorPhaseSupported)
            {
                mLog.Debug("Esd.EnableAuthorPhase has changed");
                return true;
            }

            bool testPhaseSupported = GetAppSettingAsBool(sEnableTestPhaseKeyName, false);

            if (settings.TestPhaseSupported != testPhaseSupported)
            {
                mLog.Debug("Esd.EnableTestPhase has changed");
                return true;
            }

            bool verifiedPhaseSupported = GetAppSettingAsBool(sEnableVerifiedPhaseKeyName, false);

            if (settings.VerifiedPhaseSupported != verifiedPhaseSupported)
            {
                mLog.Debug("Esd.EnableVerifiedPhase has changed");
                return true;
            }

            bool livePhaseSupported = GetAppSettingAsBool(sEnableLivePhaseKeyName, true);

            if (settings.LivePhaseSupported != livePhaseSupported)
            {
                mLog.Debug("Esd.EnableLivePhase has changed");
                return true;
            }


            return false;
        }

        /// <summary>
        /// Helper function for parsing boolean app.config values.
        /// </summary>
        private static bool GetAppSettingAsBool(string keyName, bool defaultValue)
        {
            bool value;
            // Boolean.TryParse accepts only "true" or "false", ignoring case and surrounding
            // whitespace; any other text, such as "yes" or "1", returns defaultValue.
            if (System.Configuration.ConfigurationManager.AppSettings[keyName] != null &&
                Boolean.TryParse(System.Configuration.ConfigurationManager.AppSettings[keyName], out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Swallows and logs every failure, so neither Register nor IsRegistrationRequired fails
        /// because of it. The timer is started only after the last-used time was written, because
        /// an exception skips StartTimer.
        /// </summary>
        private static void UpdateLastUsedDateTimeAndStartTimer(string applicationId)
        {
            try
            {
                string persistentStoreDirectory =
                    ApplicationDescriptor.GetPersistentStoreDirectory(applicationId);
                DeliveryTargetDataAccessor dsClient = new DeliveryTargetDataAccessor(persistentStoreDirectory);
                dsClient.SetLastUsedDateTime(applicationId, DateTime.Now);

                StartTimer(applicationId);
            }
            catch (Exception e)
            {
                mLog.Error(e);
            }
        }

        private static void StartTimer(string applicationId)
        {
            try
            {
                lock (mTimerLock)
                {
                    // The lookup and the add happen under one lock, so concurrent or repeated
                    // calls for the same id leave exactly one timer in the dictionary.
                    if (!mTimerDictionary.ContainsKey(applicationId))
                    {
                        UpdateLastUsedDateTimeTimer timer =
                            new UpdateLastUsedDateTimeTimer(applicationId);
                        mTimerDictionary.Add(applicationId, timer);
                    }
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);
            }
        }

        private static void StopAndRemoveTimer(string applicationId)
        {
            try
            {
                UpdateLastUsedDateTimeTimer theTimer = null;
                lock (mTimerLock)
                {
                    // Stop, Dispose and Remove run under the same lock as StartTimer, so a
                    // concurrent StartTimer either sees the entry or finds it gone.
                    if (mTimerDictionary.TryGetValue(applicationId, out theTimer))
                    {
                        theTimer.Stop();
                        theTimer.Dispose();
                        mTimerDictionary.Remove(applicationId);
                    }
                }
            }
            catch (Exception e)
            {
                mLog.Error(e);
            }
        }

        /// <summary>
        /// Builds the list of targets whose jobs are cancelled: always the given target, plus every
        /// component when the target is an ApplicationDescriptor. A component passed alone does not
        /// bring in its application.
        /// </summary>
        private static void CancelUnfinishedDownloadJobs(DeliveryTarget deliveryTarget, string applicationId)
        {
            var deliveryTargets = new List<DeliveryTarget>();
            deliveryTargets.Add(deliveryTarget);

            var appDescriptor = deliveryTarget as ApplicationDescriptor;
            if (appDescriptor != null)
            {
                foreach (ComponentDescriptor componentDescriptor in appDescriptor.Components)
                {
                    deliveryTargets.Add(componentDescriptor);
                }
            }

            Settings.CancelJobs(deliveryTargets.ToArray(), applicationId);
        }

        /// <summary>
        /// Creates its own inner System.Timers.Timer in the constructor, and that inner timer is
        /// the one wired to OnTimer and given the interval.
        /// </summary>
        private class UpdateLastUsedDateTimeTimer : Timer
        {
            /// <summary>
            /// Separate logger, keyed by the nested type through reflection.
            /// </summary>
            private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);
            private string mApplicationId;
            private Timer mTimerUpdateLastUsedDateTime;

            internal UpdateLastUsedDateTimeTimer(string applicationId)
            {
                try
                {
                    mApplicationId = applicationId;

                    mTimerUpdateLastUsedDateTime = new Timer();
                    mTimerUpdateLastUsedDateTime.Elapsed += new ElapsedEventHandler(OnTimer);
                    // Timer.Interval is in milliseconds, and it is read from
                    // UpdateLastUsedDateTimeTimerInterval only at this point; AutoReset is left at
                    // its default, so the timer fires repeatedly.
                    mTimerUpdateLastUsedDateTime.Interval = UpdateLastUsedDateTimeTimerInterval;
                    // Setting Enabled starts the timer; Elapsed is raised on a thread-pool thread,
                    // so OnTimer runs off the caller's thread.
                    mTimerUpdateLastUsedDateTime.Enabled = true;
                }
                catch (Exception e)
                {
                    // A failure here is only logged, so StartTimer still adds the instance to the
                    // dictionary even if the inner timer was not started.
                    mLog.Error(e);
                }
            }

            internal void OnTimer(Object source, ElapsedEventArgs e)
            {
                try
                {
                    string persistentStoreDirectory =
                        ApplicationDescriptor.GetPersistentStoreDirectory(mApplicationId);
                    // A null store directory disables the inner timer, so it stops firing, and
                    // logs a warning.
                    if (persistentStoreDirectory == null)
                    {
                        mTimerUpdateLastUsedDateTime.Enabled = false;
                        mLog.Warning(mApplicationId + " directory no longer exists");
                        return;
                    }
                    else
                    {
                        DeliveryTargetDataAccessor dsClient = new DeliveryTargetDataAccessor(persistentStoreDirectory);
                        // Each tick opens a new accessor on the current directory and writes the
                        // current time.
                        dsClient.SetLastUsedDateTime(mApplicationId, DateTime.Now);
                    }
                }
                catch (Exception exception)
                {
                    // Errors are logged and the timer stays enabled, so the next tick tries the
                    // write again.
                    mLog.Error(exception);
                }
            }
        }
    }
}
