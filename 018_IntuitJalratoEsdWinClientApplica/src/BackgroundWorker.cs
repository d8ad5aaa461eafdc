/*
 * Runs a recurring background pass over every registered application's data store and hands each
 * eligible application and its components to a subclass-defined operation. A System.Timers timer
 * starts the first pass after a startup delay plus a per-subclass offset, then re-arms itself
 * hourly after each pass unless the override mode is manual. An OverrideManager can also trigger a
 * pass and receives each pass's outcome. Start resets the cancel event and arms both triggers;
 * Stop disables them, sets the cancel event so the running pass ends between applications, and
 * cancels any queued UpdateManagerModel instances.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Intuit.Jalrato.Esd.Client.BusinessLogic;
using Intuit.Jalrato.Esd.Client.Common;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using Intuit.Jalrato.Esd.Core.Portable.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
    internal abstract class BackgroundWorker : IDisposable
    {
        private static readonly ClientLogger mLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #region Timer Delay Stuff
        /*
         * We need to avoid having a bunch of update service agents trying to get updates running at the same time.
         * A random number of seconds (or a configured number) is added to SecondsPastTimerStart,
         * which anything that extends this class provides.
         */

        internal static uint sTimerDelay;

        /// <summary>
        /// Runs once per process before first use, so every subclass shares one sTimerDelay value.
        /// </summary>
        static BackgroundWorker()
        {
            string delaystr = System.Configuration.ConfigurationManager.AppSettings.Get("Intuit.Esd.TimerDelayInSeconds");

            if (delaystr == null || delaystr.Length == 0)
            {
                Random rangen = new Random();
                // Next(0, 3600) yields 0 to 3599 seconds, so the first pass of each machine lands
                // somewhere within the first hour after Start.
                sTimerDelay = (uint)rangen.Next(0, 3600);
            }
            else
            {
                // A value that is not a non-negative integer makes uint.Parse throw here, which
                // surfaces as a TypeInitializationException on first use of the type.
                sTimerDelay = uint.Parse(delaystr);
            }
        }

        /// <summary>
        /// Settings values for which this subclass may act; both the application setting and each
        /// component's effective setting are matched against this list.
        /// </summary>
        protected abstract System.Collections.Generic.List<AutomaticUpdateSetting> AutoUpdateSettingsOperationPermittedFor { get; }

        /// <summary>
        /// Called once per application, only with a non-empty target list; any exception it throws
        /// is caught and logged for that application alone.
        /// </summary>
        protected abstract void PerformBackgroundOperation(string applicationId, DeliveryTarget[] targets);

        /// <summary>
        /// Added to sTimerDelay to form the first timer interval, e.g. 900 + 30 gives a first pass
        /// 930 seconds after Start.
        /// </summary>
        protected internal abstract uint SecondsPastTimerStart { get; }
        #endregion

        private static string mCurrentVersion = null;

        /// <summary>
        /// AutoReset is turned off in the constructor, so each enable yields one Elapsed call and
        /// HandleTimerElapse re-arms it.
        /// </summary>
        private System.Timers.Timer mBackgroundTimer = new System.Timers.Timer();

        /// <summary>
        /// Set by Stop and reset by Start; polled without blocking before each application and
        /// after each pass.
        /// </summary>
        protected System.Threading.ManualResetEvent mCancelCurrentAction = new ManualResetEvent(false);

        /// <summary>
        /// Keys and values are the same model; Stop locks this dictionary, calls CancelAsync on
        /// each value and then empties it.
        /// </summary>
        protected System.Collections.Generic.Dictionary<UpdateManagerModel,UpdateManagerModel> mCancelQueue = new Dictionary<UpdateManagerModel, UpdateManagerModel>();

        internal OverrideManager OverrideManager { get; set; }

        public BackgroundWorker()
        {
            mLog.Method(MethodBase.GetCurrentMethod());

            // Named after the concrete subclass type, so each kind of worker gets its own start
            // and finish files.
            OverrideManager = new OverrideManager(this.GetType().Name);
            OverrideManager.StartProcessing += new EventHandler<EventArgs>(mOverrideManager_StartProcessing);

            mBackgroundTimer.AutoReset = false;

            mBackgroundTimer.Elapsed += new System.Timers.ElapsedEventHandler(mBackgroundTimer_Elapsed);
        }

        /// <summary>
        /// Without a SynchronizingObject, System.Timers raises Elapsed on a thread-pool thread, so
        /// a pass runs off the UI thread.
        /// </summary>
        void mBackgroundTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            HandleTimerElapse();
        }

        /// <summary>
        /// A manual trigger disables the scheduled timer first. This stops it from firing while the
        /// run is in progress. Afterwards the timer is re-enabled with an hourly interval, unless
        /// the override mode is manual.
        /// </summary>
        void mOverrideManager_StartProcessing(object sender, EventArgs e)
        {
            mBackgroundTimer.Enabled = false;
            HandleTimerElapse();
        }

        /// <summary>
        /// Shared by the timer and the manual trigger: one full pass, an outcome report, then
        /// re-arming unless a Stop has arrived.
        /// </summary>
        private void HandleTimerElapse()
        {
            try
            {
                ProcessApplications();
                // Reports success only when the whole pass returned; per-application failures are
                // already caught inside ProcessApplication and do not reach here.
                OverrideManager.FinishProcessing(null);
            }
            catch (Exception ex)
            {
                mLog.Error("Background processing failed", ex);
                OverrideManager.FinishProcessing(ex);
            }
            finally
            {
                // WaitOne with a zero timeout only tests the event; once Stop has set it, the
                // timer stays off instead of being re-armed.
                if (!mCancelCurrentAction.WaitOne(0, true))
                {
                    mBackgroundTimer.Enabled = OverrideSettings.Instance.Mode != OverrideMode.Manual;
                    mBackgroundTimer.Interval = 1000 * 60 * 60; // Reset to run once per hour
                    mLog.Trace("Setting interval of " + this.GetType().ToString() + " to 1 hour");
                }
            }
        }

        /// <summary>
        /// Each subdirectory of the data file directory is treated as one application's persistent
        /// store.
        /// </summary>
        internal void ProcessApplications()
        {
            mLog.Debug(GetType().ToString() + " running @" + ClientLogger.FormatDateTime(DateTime.Now));

            DirectoryInfo root = new DirectoryInfo(ClientDirectoryUtilities.GetDataFileDirectory());
            DirectoryInfo[] directories = root.GetDirectories();

            foreach (DirectoryInfo dir in directories)
            {
                mLog.Debug("Processing " + dir.FullName);
                ProcessApplicationDirectory(dir.FullName);
            }
        }

        private void ProcessApplicationDirectory(string persistentStoreDirectory)
        {
            string appId = ClientDirectoryUtilities.GetApplicationIdFromApplicationDirectory(persistentStoreDirectory);
            ApplicationSettings settings = ConfigurationManager.GetSettings(appId);

            // Stores written by a client of another version are left alone; the match is an exact
            // string compare with the assembly version.
            if (CurrentVersion != settings.ClientVersion)
            {
                mLog.Debug("Skipping check - versions don't match. MyVersion = " + CurrentVersion + ". ClientVersion = " + settings.ClientVersion);
                return;
            }

            DeliveryTargetDataAccessor dataAccess = new DeliveryTargetDataAccessor(persistentStoreDirectory);
            ApplicationDescriptor[] appdirectories = dataAccess.GetRegisteredApplications();

            foreach (ApplicationDescriptor app in appdirectories)
            {
                // After Stop, this exits the current store, and each remaining store also exits at
                // its first application, so the pass winds down quickly.
                if (mCancelCurrentAction.WaitOne(0, true))
                {
                    mLog.Debug("Canceled processing for " + app.Name);
                    break;
                }

                ProcessApplication(app);
            }
        }

        private void ProcessApplication(ApplicationDescriptor descriptor)
        {
            string deliveryTargetName = string.Format("{0} ({1})", descriptor.Name, descriptor.DisplayName);

            // Catching here keeps one failing application from ending the pass for the others.
            try
            {
                mLog.Debug(GetType().FullName + " - Looking to see if we can process " + deliveryTargetName);
                if (SkipProcessing(descriptor))
                {
                    mLog.Debug("Skipping processing for " + deliveryTargetName);
                    return;
                }

                DeliveryTarget[] targets = GetDeliveryTargetsWeCanProcess(descriptor);
                if (targets.Length == 0)
                {
                    mLog.Debug("There are no eligible delivery targets to process");
                    return;
                }                
                PerformBackgroundOperation(descriptor.ApplicationId, targets);

                mLog.Debug("Finished processing of " + deliveryTargetName);
            }
            catch (Exception ex)
            {
                mLog.Error("Background processing failed for " + deliveryTargetName, ex);
            }
        }

        public void Start()
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod());

                // Clears a cancel left over from an earlier Stop; otherwise the first pass would
                // exit at once and never re-arm.
                mCancelCurrentAction.Reset();

                // Seconds to milliseconds, e.g. (120 + 30) * 1000 = 150000 ms.
                mBackgroundTimer.Interval = (sTimerDelay + SecondsPastTimerStart)*1000;

                mLog.Debug("Starting with override mode = " + OverrideSettings.Instance.Mode);
                // In manual mode the scheduled timer stays off and passes run only when
                // OverrideManager fires StartProcessing.
                mBackgroundTimer.Enabled = OverrideSettings.Instance.Mode == OverrideMode.Manual ? false : true;

                // The cast applies to Interval before the division, so 150000 ms becomes 150
                // seconds, logged as 00:02:30.
                TimeSpan time = new TimeSpan(0, 0, (int) mBackgroundTimer.Interval / 1000);
                mLog.Debug("Setting interval of " + this.GetType().ToString() + " to " + time.ToString());

                OverrideManager.Start();
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
            }
        }

        public void Stop()
        {
            mLog.Method(MethodBase.GetCurrentMethod());

            // The timer is disabled before the cancel is signalled, and the finally block in
            // HandleTimerElapse sees the set event, so a running pass does not re-arm it.
            mBackgroundTimer.Enabled = false;
            mCancelCurrentAction.Set();

            lock (mCancelQueue)
            {
                foreach (UpdateManagerModel model in mCancelQueue.Values)
                {
                    mLog.Debug("Canceling model associated with " + model.ApplicationId);
                    model.CancelAsync();
                }

                mCancelQueue.Clear();
            }

            OverrideManager.Stop();
        }

        /// <summary>
        /// The application descriptor is itself a delivery target, so the result may hold the
        /// application, its components, both, or nothing.
        /// </summary>
        private DeliveryTarget[] GetDeliveryTargetsWeCanProcess(ApplicationDescriptor application)
        {
            List<DeliveryTarget> targets = new List<DeliveryTarget>();

            if (!ExcludeApplicationProcessing(application))
            {
                targets.Add(application);
            }

            foreach (ComponentDescriptor component in application.Components)
            {
                if (!ExcludeComponentProcessing(application.ApplicationId, component))
                {
                    targets.Add(component);
                }
            }

            return targets.ToArray();
        }

        /// <summary>
        /// Checks run in order and the first unmet condition skips the application; subclasses may
        /// override to add conditions.
        /// </summary>
        protected virtual bool SkipProcessing(ApplicationDescriptor descriptor)
        {
            if (!descriptor.IsInstalled())
            {
                mLog.Debug("Skipping; App not installed.");
                return true;
            }

            if (!descriptor.IsRegistered())
            {
                mLog.Debug("Skipping; App not registered.");
                return true;
            }

            if (!descriptor.IsActive())
            {
                mLog.Debug("Skipping; App not active.");
                return true;
            }

            return false;
        }

        protected virtual bool ExcludeApplicationProcessing(ApplicationDescriptor application)
        {
            ApplicationSettings settings = ConfigurationManager.GetSettings(application.ApplicationId);
            AutomaticUpdateSetting autoUpdateSetting = settings.AutoUpdateSetting;
            mLog.Debug("Application AutomaticUpdateSetting = " + autoUpdateSetting);

            bool isPermittedCheckOperation = false;
            // A linear scan of the permitted list; an empty list excludes every application.
            foreach (AutomaticUpdateSetting setting in AutoUpdateSettingsOperationPermittedFor)
            {
                if (setting == autoUpdateSetting)
                {
                    isPermittedCheckOperation = true;
                    break;
                }
            }

            if (!isPermittedCheckOperation)
            {
                mLog.Debug("Not allowed according to AutomaticUpdateSetting value .. skipping ");
                return true;
            }

            return false;
        }

        /// <summary>
        /// A disabled component is excluded before its settings are read.
        /// </summary>
        protected virtual bool ExcludeComponentProcessing(string applicationId, ComponentDescriptor component)
        {
            mLog.Debug("Evaluating whether " + component.GetComponentId() + " should be processed by " + this.GetType().ToString());
            if (!component.GetEnabled())
            {
                mLog.Debug("Component not enabled.. skipping ");
                return true;
            }

            ComponentSettings settings = ConfigurationManager.GetSettings(applicationId, component.GetComponentId());
            AutomaticUpdateSetting autoUpdateSetting;

            // First do we have a specific automatic update setting for the component
            if (settings.AutoUpdateSetting.HasValue)
            {
                autoUpdateSetting = settings.AutoUpdateSetting.Value;
                mLog.Debug("Component AutomaticUpdateSetting = " + autoUpdateSetting);
            }
            else
            {
                ApplicationSettings appSettings = ConfigurationManager.GetSettings(applicationId);
                autoUpdateSetting = appSettings.AutoUpdateSetting;
                mLog.Debug("Component AutomaticUpdateSetting was null; using App setting of " + autoUpdateSetting);
            }

            bool isPermittedCheckOperation = false;
            foreach (AutomaticUpdateSetting setting in AutoUpdateSettingsOperationPermittedFor)
            {
                if (setting == autoUpdateSetting)
                {
                    isPermittedCheckOperation = true;
                    break;
                }
            }

            if (!isPermittedCheckOperation)
            {
                mLog.Debug("Not allowed according to AutomaticUpdateSetting value .. skipping ");
                return true;
            }
        	return false;
        }

        /// <remarks>
        /// Cached after the first lookup.
        /// </remarks>
        private static string CurrentVersion
        {
            get
            {
                if (mCurrentVersion == null)
                {
                    mCurrentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }

                return mCurrentVersion;
            }
        }

        /// <summary>
        /// The flag passed to the model is true only when no ApplicationDescriptor is among the
        /// targets; each other target is cast to ComponentDescriptor. E.g. [app, A, B] gives ids
        /// {A, B} and false; [A] gives {A} and true.
        /// </summary>
        protected static UpdateManagerModel GetUpdateManagerModel(string applicationId, DeliveryTarget[] targets)
        {
            bool processApplication = true;
            System.Collections.Specialized.StringCollection componentIds = new System.Collections.Specialized.StringCollection();

            foreach (DeliveryTarget target in targets)
            {
                if (target is ApplicationDescriptor)
                {
                    processApplication = false;
                }
                else
                {
                    componentIds.Add(((ComponentDescriptor)target).GetComponentId());
                }
            }

            return new UpdateManagerModel(applicationId, componentIds, processApplication);
        }
        /// <summary>
        /// Disposal is the same as Stop, so both timers end and queued models are cancelled.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }
    }
}
