/*
 * Runs the three automatic update steps (checking, downloading and installing) as workers, each
 * turning one asynchronous call of UpdateManagerModel into a blocking one through Run. Each
 * subclass names the automatic-update settings it serves and its delay past the timer start: 0,
 * 300 and 600 seconds. Download takes the updates ready to download, and install takes those whose
 * download completed, only inside the install schedule when one is set. While an operation runs,
 * its model sits in the shared mCancelQueue under a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
    /// <summary>
    /// A worker that runs one of UpdateManagerModel's asynchronous operations and waits for its end.
    /// </summary>
    internal abstract class UpdateWorker : BackgroundWorker
    {
        /// <summary>
        /// While the operation runs, Stop cancels it through mCancelQueue. A failed operation throws its error.
        /// </summary>
        protected void Run<T>(UpdateManagerModel model, Action<EventHandler<T>> subscribe, Action start) where T : AsyncCompletedEventArgs
        {
            // Set by the completion handler just before done is signaled, so it holds the event's
            // arguments once WaitOne returns.
            T result = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The handler is subscribed before start runs, so a completion raised inside start
                // itself still sets result and releases the wait.
                subscribe((sender, e) => { result = e; done.Set(); });
                lock (mCancelQueue)
                {
                    // The model is keyed by itself, so registering it twice leaves one entry
                    // rather than throwing.
                    mCancelQueue[model] = model;
                }
                // The finally removes the model even when start throws, so mCancelQueue never
                // keeps a model whose operation is not running.
                try
                {
                    start();
                    // There is no timeout here; the worker stays blocked until the completed event
                    // fires.
                    done.WaitOne();
                }
                finally
                {
                    lock (mCancelQueue)
                    {
                        mCancelQueue.Remove(model);
                    }
                }
            }
            // Only an error travels back: a completion without Error, canceled or not, returns
            // normally.
            if (result.Error != null)
            {
                throw result.Error;
            }
        }

        protected static Collection<UpdatePackage> InPhase(UpdateManagerModel model, DeliveryPackageDownloadPhase phase)
        {
            // Filters the model's available updates by download phase; the collection is empty
            // when none match.
            return new Collection<UpdatePackage>(model.GetAvailableUpdates().Where(u => u.DownloadPhase == phase).ToList());
        }
    }

    /// <summary>
    /// Checks for updates (the server's messages) for the targets set to check, download or install automatically.
    /// </summary>
    internal class CheckForUpdatesWorker : UpdateWorker
    {
        protected override List<AutomaticUpdateSetting> AutoUpdateSettingsOperationPermittedFor
        {
            // Checking is the widest step: a target set to download or install automatically is
            // checked too.
            get { return new List<AutomaticUpdateSetting> { AutomaticUpdateSetting.AutoCheck, AutomaticUpdateSetting.AutoDownload, AutomaticUpdateSetting.AutoInstall }; }
        }

        protected internal override uint SecondsPastTimerStart
        {
            get { return 0; }
        }

        protected override void PerformBackgroundOperation(string applicationId, DeliveryTarget[] targets)
        {
            UpdateManagerModel model = GetUpdateManagerModel(applicationId, targets);
            Run<CheckForUpdatesCompletedEventArgs>(model, h => model.CheckForUpdatesCompleted += h, () => model.CheckForUpdatesAsync(false));
        }
    }

    /// <summary>
    /// Downloads the available updates of the targets set to download or install automatically.
    /// </summary>
    internal class DownloadUpdatesWorker : UpdateWorker
    {
        protected override List<AutomaticUpdateSetting> AutoUpdateSettingsOperationPermittedFor
        {
            get { return new List<AutomaticUpdateSetting> { AutomaticUpdateSetting.AutoDownload, AutomaticUpdateSetting.AutoInstall }; }
        }

        protected internal override uint SecondsPastTimerStart
        {
            // Download runs 300 seconds past the timer start, 300 after checking and 300 before
            // installing.
            get { return 300; }
        }

        protected override void PerformBackgroundOperation(string applicationId, DeliveryTarget[] targets)
        {
            UpdateManagerModel model = GetUpdateManagerModel(applicationId, targets);
            Collection<UpdatePackage> updates = InPhase(model, DeliveryPackageDownloadPhase.ReadyToDownload);
            // When nothing is ready to download, no operation is started and nothing is waited
            // for.
            if (updates.Count > 0)
            {
                Run<DownloadUpdatesCompletedEventArgs>(model, h => model.DownloadUpdatesCompleted += h, () => model.DownloadUpdatesAsync(updates));
            }
        }
    }

    /// <summary>
    /// Installs the downloaded updates of the targets set to install automatically, within the application's
    /// install schedule when it has one.
    /// </summary>
    internal class InstallUpdatesWorker : UpdateWorker
    {
        protected override List<AutomaticUpdateSetting> AutoUpdateSettingsOperationPermittedFor
        {
            get { return new List<AutomaticUpdateSetting> { AutomaticUpdateSetting.AutoInstall }; }
        }

        protected internal override uint SecondsPastTimerStart
        {
            get { return 600; }
        }

        protected override void PerformBackgroundOperation(string applicationId, DeliveryTarget[] targets)
        {
            InstallSchedule schedule = ConfigurationManager.GetSettings(applicationId).AutoInstallSchedule;
            // A missing schedule allows installing at any time; outside a set schedule the worker
            // returns before it even builds the model.
            if (schedule != null && !schedule.IsTimeWithinInstallSchedule(DateTime.Now))
            {
                return;
            }
            UpdateManagerModel model = GetUpdateManagerModel(applicationId, targets);
            // Only updates whose download completed are installed; those still downloading wait
            // for a later run.
            Collection<UpdatePackage> updates = InPhase(model, DeliveryPackageDownloadPhase.DownloadCompleted);
            if (updates.Count > 0)
            {
                Run<InstallUpdatesCompletedEventArgs>(model, h => model.InstallUpdatesCompleted += h, () => model.InstallUpdatesAsync(updates, null));
            }
        }
    }
}
