/*
 * Stores and reads one application's update, shared-downloads, logging, metrics and
 * publishing-phase settings, keyed by ApplicationId, through a delivery target data accessor bound
 * to that application's persistent store directory. The public members log the call and rethrow
 * any exception that is not already a BaseException as a GeneralException, so callers see one
 * exception family. Some setters do more than store a value. Changing the automatic update setting
 * can cancel pending jobs or notify the elevated utilities service. Toggling the shared downloads
 * client or server role registers the application with another accessor, notifies the cached file
 * client service and refreshes firewall rules. The logging modes prefer a global override over the
 * stored value, and the metrics sender flag is drawn at random once and then persisted.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    /// Provides access to application-specific settings.
    /// </summary>
    public class ApplicationSettings : Settings
    {
        /// <summary>
        /// Static logger shared by every instance; it is created from the declaring type found
        /// through reflection, so it names this class.
        /// </summary>
        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Process-wide fallbacks used by MessageServer and MetricsServer when the store has no
        /// value; they stay null until DefaultMessageServer or DefaultMetricsServer is assigned.
        /// </summary>
        private static string mDefaultMessageServer;
        private static string mDefaultMetricsServer;

        /// <summary>
        /// Every per-application getter and setter below goes through this accessor, passing
        /// ApplicationId as the key.
        /// </summary>
        private Internal.DataAccess.DeliveryTargetDataAccessor mDeliveryTargetDataAccessor;
        private GlobalSettings mGlobalSettings;
        /// <summary>
        /// Kept so ClientVersion can open an ApplicationDataAccessor on the same directory the
        /// delivery target accessor uses.
        /// </summary>
        private string mPersistentStoreDirectory;

        internal ApplicationSettings(string applicationId) : base(applicationId)
        {
            // The directory must be resolved first because the accessor created on the next line
            // is bound to it.
            mPersistentStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory(applicationId);
            mDeliveryTargetDataAccessor = new Internal.DataAccess.DeliveryTargetDataAccessor(mPersistentStoreDirectory);
            // Consulted only by InstallLoggingMode and ServerLoggingMode, where a value set here
            // overrides the per-application value.
            mGlobalSettings = new GlobalSettings();
        }

        /// <summary>
        /// Determines if default settings have been configured.  
        /// If settings exist, setup is not required.
        /// </summary>
        public bool IsSetupRequired
        {
            get
            {
                // Setup counts as required exactly when no automatic update setting has been
                // stored for the application yet.
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());

                    return !(mDeliveryTargetDataAccessor.IsAutomaticUpdateSettingSet(ApplicationId));
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    // Exceptions already in the BaseException family are rethrown with their stack
                    // intact; anything else is logged and wrapped with its message kept, the same
                    // pattern every public member uses.
                    if (!(e is BaseException))
                    {
                        throw new GeneralException(e.Message, e);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the default automatic update setting for the application.
        /// </summary>
        public AutomaticUpdateSetting AutoUpdateSetting
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mDeliveryTargetDataAccessor.GetAutomaticUpdateSetting(ApplicationId);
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
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    // The enum is validated before anything is read or written, so an out-of-range
                    // value fails with no side effects.
                    ParamValidator.CheckIsValidEnum(value, "value");

                    // The previous value drives both transition checks below, so it must be read
                    // before the new value is written.
                    AutomaticUpdateSetting old = mDeliveryTargetDataAccessor.GetAutomaticUpdateSetting(ApplicationId);

                    // Moving from a mode that downloads (AutoDownload or AutoInstall) to one that
                    // does not cancels jobs before the new value is stored. For example,
                    // AutoInstall to Disabled cancels, while AutoDownload to AutoInstall does not.
                    if (old == AutomaticUpdateSetting.AutoDownload ||
                        old == AutomaticUpdateSetting.AutoInstall)
                    {
                        if (value == AutomaticUpdateSetting.AutoCheck ||
                            value == AutomaticUpdateSetting.AskUserToCheck ||
                            value == AutomaticUpdateSetting.Disabled)
                        {
                            CancelJobs();
                        }
                    }

                    mDeliveryTargetDataAccessor.SetAutomaticUpdateSetting(ApplicationId, value);

                    // if we previously didn't have an automatic update setting we set, we want to trigger
                    // an auto check if we are auto checking.
                    if (old == AutomaticUpdateSetting.Disabled ||
                        old == AutomaticUpdateSetting.AskUserToCheck)
                    {
                        // The elevated utilities service is notified only after the new value is
                        // stored. For example, AskUserToCheck to AutoDownload notifies it, while
                        // Disabled to AskUserToCheck does not.
                        if (value != AutomaticUpdateSetting.Disabled &&
                            value != AutomaticUpdateSetting.AskUserToCheck)
                        {
                            Internal.Ipc.ElevatedUtilitiesProxy proxy = new Internal.Ipc.ElevatedUtilitiesProxy();
                            proxy.HandleUpdateSettingChanged(ApplicationId);
                        }
                    }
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
        /// Gets or sets the time of last automated update reminder.
        /// </summary>
        public DateTime LastCheckForUpdatesReminder
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mDeliveryTargetDataAccessor.GetLastCheckForUpdatesReminder(ApplicationId);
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
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    mDeliveryTargetDataAccessor.SetLastCheckForUpdatesReminder(ApplicationId, value);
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
        /// Gets the time since the last automated update reminder.
        /// </summary>
        public TimeSpan TimeSinceLastCheckForUpdatesReminder
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    DateTime lastTime = mDeliveryTargetDataAccessor.GetLastCheckForUpdatesReminder(ApplicationId);
                    // Measured against local time. A stored reminder time later than now yields a
                    // negative span.
                    return DateTime.Now - lastTime;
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
        /// Reports whether changing either the client or the server role needs elevation. When the
        /// elevated utilities service cannot be reached, it answers true instead of throwing.
        /// </summary>
        public bool ElevationNeededToSetSharedDownloadsClientOrServer
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());

                    Internal.Ipc.ElevatedUtilitiesProxy proxy = new Internal.Ipc.ElevatedUtilitiesProxy();
                    if (!proxy.Available)
                    {
                        mLog.Warning("Couldn't communicate with service. In all likelihood Shared Downloads is not working anyway.");
                        return true;
                    }

                    bool needed = proxy.IsElevationNeededForSharedDownloadsClientChange(ApplicationId);
                    if (!needed)
                    {
                        // The server check runs only when the client check said no elevation is
                        // needed, so at most two service calls are made.
                        needed = proxy.IsElevationNeededForSharedDownloadsServerChange(ApplicationId);
                    }
                    return needed;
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
        /// Gets or sets the shared downloads server indicator.
        /// </summary>
        public bool SharedDownloadsServer
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mDeliveryTargetDataAccessor.GetSharedDownloadsServer(ApplicationId);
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
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    bool prev = mDeliveryTargetDataAccessor.GetSharedDownloadsServer(ApplicationId);

                    // When the value is unchanged, the setter returns early, so no registration,
                    // notification or firewall update happens.
                    if (prev == value)
                    {
                        return;
                    }

                    // The server registration is added or removed before the flag is persisted, so
                    // both reflect the new value once the next steps start.
                    SharedDownloadsServerDataAccessor accessor = new SharedDownloadsServerDataAccessor();
                    if (value)
                    {
                        accessor.AddServer(ApplicationId);
                    }
                    else
                    {
                        accessor.RemoveServer(ApplicationId);
                    }

                    mDeliveryTargetDataAccessor.SetSharedDownloadsServer(ApplicationId, value);

                    // notify cachedFileClientService
                    CachedFileClientServiceProxy proxy = new CachedFileClientServiceProxy();
                    // If the service is unavailable, this throws after the registration and stored
                    // flag have already changed, and the firewall update below does not run.
                    if (!proxy.Available)
                    {
                        throw new Exceptions.RequestedServiceNotAvailableException();
                    }
                    proxy.HandleSharedDownloadSettingUpdated(ApplicationId);

                    // Runs last. Its failure arrives as FailedToUpdateFirewallSettingsException,
                    // which the catch below rethrows as is if that type derives from BaseException
                    // and otherwise wraps in a GeneralException.
                    UpdateFirewallSettings();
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
        /// Gets or sets the shared downloads client indicator.
        /// </summary>
        public bool SharedDownloadsClient
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mDeliveryTargetDataAccessor.GetSharedDownloadsClient(ApplicationId);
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
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    bool prev = mDeliveryTargetDataAccessor.GetSharedDownloadsClient(ApplicationId);

                    if (prev == value)
                    {
                        return;
                    }

                    // Same sequence as the SharedDownloadsServer setter, using the client
                    // accessor: early return when unchanged, register or unregister, persist,
                    // notify the service, then update the firewall.
                    SharedDownloadsClientDataAccessor accessor = new SharedDownloadsClientDataAccessor();
                    if (value)
                    {
                        accessor.AddClient(ApplicationId);
                    }
                    else
                    {
                        accessor.RemoveClient(ApplicationId);
                    }

                    mDeliveryTargetDataAccessor.SetSharedDownloadsClient(ApplicationId, value);

                    // notify cachedFileClientService
                    CachedFileClientServiceProxy proxy = new CachedFileClientServiceProxy();
                    if (!proxy.Available)
                    {
                        throw new Exceptions.RequestedServiceNotAvailableException();
                    }
                    proxy.HandleSharedDownloadSettingUpdated(ApplicationId);

                    UpdateFirewallSettings();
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
        /// Always passes true to the service. Any exception, including a BaseException, is logged
        /// and replaced by FailedToUpdateFirewallSettingsException with the original kept as the
        /// inner exception.
        /// </summary>
        private static void UpdateFirewallSettings()
        {
            try
            {
                Internal.Ipc.ElevatedUtilitiesProxy proxy = new Internal.Ipc.ElevatedUtilitiesProxy();

                proxy.UpdateFirewallSettings(true);

            }
            catch (Exception e)
            {
                mLog.Error("Failed to update Windows Firewall settings.", e);
                throw new Exceptions.FailedToUpdateFirewallSettingsException("Failed to update Windows Firewall rules.", e);
            }
        }


        /// <summary>
        /// Gets or sets the time of installation.
        /// </summary>
        public InstallSchedule AutoInstallSchedule
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mDeliveryTargetDataAccessor.GetAutomaticUpdateSchedule(ApplicationId);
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
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    // The schedule is stored as given; no validation happens here.
                    mDeliveryTargetDataAccessor.SetAutomaticUpdateSchedule(ApplicationId, value);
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
        /// Gets or sets whether you can automatically upload diagnostic data.
        /// </summary>
        public bool PermitDiagnosticDataUpload
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());
                    return mDeliveryTargetDataAccessor.GetPermitDiagnosticDataUpload(ApplicationId);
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
            set
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod(), value);
                    mDeliveryTargetDataAccessor.SetPermitDiagnosticDataUpload(ApplicationId, value);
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
        /// A null from the store falls back to DefaultMessageServer, which may itself be null. An
        /// empty string is returned as is. Unlike the public members, this property neither logs
        /// nor wraps exceptions.
        /// </summary>
        internal string MessageServer
        {
            get
            {
                string server = mDeliveryTargetDataAccessor.GetMessageServer(ApplicationId);
                if (server == null)
                {
                    server = DefaultMessageServer;
                }
                return server;
            }
            set
            {
                mDeliveryTargetDataAccessor.SetMessageServer(ApplicationId, value);
            }
        }

        internal string MetricsServer
        {
            get
            {
                // Same null fallback as MessageServer, using DefaultMetricsServer.
                string server = mDeliveryTargetDataAccessor.GetMetricsServer(ApplicationId);
                if (server == null)
                {
                    server = DefaultMetricsServer;
                }
                return server;
            }
            set
            {
                mDeliveryTargetDataAccessor.SetMetricsServer(ApplicationId, value);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static string DefaultMessageServer
        {
            get { return ApplicationSettings.mDefaultMessageServer; }
            set { ApplicationSettings.mDefaultMessageServer = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static string DefaultMetricsServer
        {
            get { return ApplicationSettings.mDefaultMetricsServer; }
            set { ApplicationSettings.mDefaultMetricsServer = value; }
        }

        internal InstallLoggingMode InstallLoggingMode
        {
            get
            {
                // A global value, when present, wins. The setter below writes only the
                // per-application store, so while the global value is set, a written value is not
                // visible through this getter.
                if (mGlobalSettings.InstallLoggingMode.HasValue)
                {
                    return mGlobalSettings.InstallLoggingMode.Value;
                }
                else
                {
                    return mDeliveryTargetDataAccessor.GetInstallLoggingMode(ApplicationId);
                }
            }
            set
            {
                mDeliveryTargetDataAccessor.SetInstallLoggingMode(ApplicationId, value);
            }
        }

        internal ServerLoggingMode ServerLoggingMode
        {
            get
            {
                // Same precedence as InstallLoggingMode: a global ServerLoggingMode hides the
                // per-application value.
                if (mGlobalSettings.ServerLoggingMode.HasValue)
                {
                    return mGlobalSettings.ServerLoggingMode.Value;
                }
                else
                {
                    return mDeliveryTargetDataAccessor.GetServerLoggingMode(ApplicationId);
                }
            }
            set
            {
                mDeliveryTargetDataAccessor.SetServerLoggingMode(ApplicationId, value);
            }
        }

        internal bool? IsMetricsSender
        {
            get
            {
                bool? isMetricsSender = mDeliveryTargetDataAccessor.GetIsMetricsSender(ApplicationId);
                // Decided on first use: SamplePercent of the clients send their metrics.
                if (isMetricsSender == null)
                {
                    // Next(100) returns 0 to 99, so with SamplePercent 25 the values 0 to 24 give
                    // true, about one client in four. A SamplePercent of 0 never selects the
                    // client and 100 always does. The result is written back so later reads return
                    // the same answer.
                    isMetricsSender = new Random().Next(100) < SamplePercent;
                    mDeliveryTargetDataAccessor.SetIsMetricsSender(ApplicationId, isMetricsSender);
                }
                return isMetricsSender;
            }
            set
            {
                mDeliveryTargetDataAccessor.SetIsMetricsSender(ApplicationId, value);
            }
        }

        internal bool IsSendingEnabled
        {
            get
            {
                return mDeliveryTargetDataAccessor.GetIsSendingEnabled(ApplicationId);
            }
            set
            {
                mDeliveryTargetDataAccessor.SetIsSendingEnabled(ApplicationId, value);
            }
        }

        internal bool SendAllFailures
        {
            get
            {
                return mDeliveryTargetDataAccessor.GetSendAllFailures(ApplicationId);
            }
            set
            {
                mDeliveryTargetDataAccessor.SetSendAllFailures(ApplicationId, value);
            }
        }

        /// <summary>
        /// The percentage of clients we want to send data from.  Must be a number 0-100.
        /// </summary>
        internal int SamplePercent
        {
            get
            {
                return mDeliveryTargetDataAccessor.GetSamplePercent(ApplicationId);
            }
            set
            {
                // Both ends are inclusive: 0 and 100 are accepted, while -1 and 101 throw before
                // anything is stored.
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("SamplePercent", "SamplePercent must be withing 0 - 100");
                }

                mDeliveryTargetDataAccessor.SetSamplePercent(ApplicationId, value);
            }
        }

        internal string ClientVersion
        {
            get
            {
                // A new ApplicationDataAccessor is created on every get and set; nothing is cached
                // in this object.
                ApplicationDataAccessor appDataAccessor = new ApplicationDataAccessor(mPersistentStoreDirectory);
                return appDataAccessor.ClientVersion;
            }
            set
            {
                ApplicationDataAccessor appDataAccessor = new ApplicationDataAccessor(mPersistentStoreDirectory);
                appDataAccessor.ClientVersion = value;
            }
        }

        internal DateTime LastUsedDateTime
        {
            get
            {
                try
                {
                    mLog.Method(MethodInfo.GetCurrentMethod());

                    return mDeliveryTargetDataAccessor.GetLastUsedDateTime(ApplicationId);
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
        /// Each publishing phase has its own flag, stored under the pair of ApplicationId and the
        /// phase value; the four properties differ only in the phase they pass.
        /// </summary>
        internal bool AuthorPhaseSupported
        {
            get
            {
                return mDeliveryTargetDataAccessor.IsPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Author);
            }
            set
            {
                mDeliveryTargetDataAccessor.SetPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Author, value);
            }
        }

        internal bool TestPhaseSupported
        {
            get
            {
                return mDeliveryTargetDataAccessor.IsPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Test);
            }
            set
            {
                mDeliveryTargetDataAccessor.SetPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Test, value);
            }
        }

        internal bool VerifiedPhaseSupported
        {
            get
            {
                return mDeliveryTargetDataAccessor.IsPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Verified);
            }
            set
            {
                mDeliveryTargetDataAccessor.SetPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Verified, value);
            }
        }

        internal bool LivePhaseSupported
        {
            get
            {
                return mDeliveryTargetDataAccessor.IsPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Live);
            }
            set
            {
                mDeliveryTargetDataAccessor.SetPhaseSupported(ApplicationId, Content.DeliveryPackagePublishingPhase.Live, value);
            }
        }

        /// <summary>
        /// Gathers the application descriptor and only those components whose own AutoUpdateSetting
        /// is null, meaning they follow the application's setting. Components with their own
        /// setting keep their jobs. The AutoUpdateSetting setter calls this before it stores the
        /// new value.
        /// </summary>
        internal void CancelJobs()
        {
            List<DeliveryTarget> deliveryTargets = new List<DeliveryTarget>();
            ApplicationDescriptor appdescriptor = ApplicationDescriptor.FromDatabase(ApplicationId);
            deliveryTargets.Add(appdescriptor);

            foreach (ComponentDescriptor componentdescriptor in appdescriptor.Components)
            {
                ComponentSettings componentSettings = ConfigurationManager.GetSettings(ApplicationId, componentdescriptor.GetComponentId());
                if (componentSettings.AutoUpdateSetting == null)
                {
                    deliveryTargets.Add(componentdescriptor);
                }
            }

            // The collected targets are handed to the base class in one call, with the application
            // descriptor first.
            Settings.CancelJobs(deliveryTargets.ToArray(), ApplicationId);
        }


    }
}
