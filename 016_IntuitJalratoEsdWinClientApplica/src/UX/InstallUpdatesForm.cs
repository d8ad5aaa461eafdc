/*
 * Filters the updates to install, downloads those not yet downloaded, then installs them through
 * one UpdateManagerModel created when the form is shown, and shows progress in the bar. The
 * model's completion events drive the flow: download completion leads either to Install or to
 * Finish, and install completion sets the restart type, the failure flag and the retryable list.
 * Finish builds TransientActivities by comparing the update history with a snapshot taken at show
 * time, then posts the close. UpdatesToInstall must be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Downloads what the updates still need and installs them, then closes with OK. Updates whose
    /// license was declined, or that the caller vetoes through UpdateInitiating, are left out.
    /// Afterwards TransientActivities holds the activities given to it and those of this run,
    /// InstallFailed and RetryableUpdates what failed, RequiredRestartType the restart needed.
    /// Cancel stops the download or install and closes with Cancel.
    /// </summary>
    public class InstallUpdatesForm : BaseForm
    {
        /// <summary>
        /// The activities handed in by the caller. Finish puts them first in TransientActivities,
        /// ahead of those of this run.
        /// </summary>
        private readonly ReadOnlyCollection<UpdateActivity> mDeferredActivities;
        private readonly ProgressBar mProgress;
        /// <summary>
        /// Created in OnShown and null until then, which OnFormClosing checks before cancelling.
        /// The Cancel button's handler also uses it.
        /// </summary>
        private UpdateManagerModel mModel;
        private Collection<UpdatePackage> mUpdatesToInstall;
        /// <summary>
        /// The updates that passed the license and UpdateInitiating filters. The download selection
        /// and the install both use this list, and RetryableUpdates is drawn from it.
        /// </summary>
        private Collection<UpdatePackage> mInstalling;
        /// <summary>
        /// Keys (see Key) of the history entries that existed before this run. Finish treats any
        /// entry whose key is not in this set as new.
        /// </summary>
        private HashSet<string> mPastActivities;

        public InstallUpdatesForm(ReadOnlyCollection<UpdateActivity> deferredActivities)
        {
            mDeferredActivities = deferredActivities;
            // Until Finish runs, this holds only the caller's activities, so reading it early
            // gives no entries of this run.
            TransientActivities = deferredActivities;
            RetryableUpdates = new Collection<UpdatePackage>();
            Message = "Installing updates...";
            mProgress = AddContent(new ProgressBar { Dock = DockStyle.Top, Height = 24 });
            // DialogResult.None keeps the click from closing the form. It only asks the model to
            // cancel; the form closes when the cancelled completion event calls Finish.
            var cancel = AddButton("Cancel", DialogResult.None);
            CancelButton = cancel;
            cancel.Click += (sender, e) => mModel.CancelAsync();
        }

        /// <summary>
        /// Raised when the install begins.
        /// </summary>
        public event EventHandler InstallInitiated;

        /// <summary>
        /// Raised before each update; Cancel leaves the update out.
        /// </summary>
        public event EventHandler<CancelEventArgs> UpdateInitiating;

        public Collection<UpdatePackage> UpdatesToInstall
        {
            set { mUpdatesToInstall = value; }
        }

        public bool InstallFailed { get; private set; }

        public Collection<UpdatePackage> RetryableUpdates { get; private set; }

        public RestartType RequiredRestartType { get; private set; }

        public ReadOnlyCollection<UpdateActivity> TransientActivities { get; private set; }

        /// <summary>
        /// Keeps the stronger of two restart requirements: a computer restart over an
        /// application restart over none.
        /// </summary>
        public static void SetRequiredRestartType(RestartType required, ref RestartType current)
        {
            // Example: current ApplicationRestart with required ComputerRestart gives
            // ComputerRestart. Current ComputerRestart with required ApplicationRestart stays
            // ComputerRestart. Required None never changes current.
            if (required == RestartType.ComputerRestart || (required == RestartType.ApplicationRestart && current == RestartType.None))
                current = required;
        }

        public override void ApplySkin(UXDialogData dialogData)
        {
            base.ApplySkin(dialogData);
            var data = dialogData as UXUpdateDialogData;
            // A custom header replaces the default message only when it is non-empty. Later
            // progress updates overwrite Message in any case.
            if (data != null && !string.IsNullOrEmpty(data.CustomHeaderTextForInstallUpdatesDialog))
                Message = data.CustomHeaderTextForInstallUpdatesDialog;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var data = DialogData;
            mModel = new UpdateManagerModel(data.ApplicationId, data.ComponentIds, data.ExcludeApplication);
            mModel.DownloadUpdatesProgressChanged += (sender, args) => ShowProgress("Downloading updates...", args.ProgressPercentage);
            mModel.InstallUpdatesProgressChanged += (sender, args) => ShowProgress("Installing updates...", args.ProgressPercentage);
            mModel.DownloadUpdatesCompleted += Model_DownloadUpdatesCompleted;
            mModel.InstallUpdatesCompleted += Model_InstallUpdatesCompleted;
            // The history snapshot is taken after the handlers are attached and before any
            // asynchronous call, so Finish can tell this run's entries apart from older ones.
            mPastActivities = new HashSet<string>(mModel.GetUpdateHistory(null, null, null).Select(Key));

            mInstalling = new Collection<UpdatePackage>();
            foreach (var update in mUpdatesToInstall)
            {
                // Updates with a declined license are skipped without raising UpdateInitiating.
                if (update.HasEndUserLicenseAgreement && update.IsEndUserLicenseAgreementDeclined)
                    continue;
                // Each update gets its own CancelEventArgs, so a veto leaves out only that update.
                var initiating = new CancelEventArgs();
                var handler = UpdateInitiating;
                if (handler != null)
                    handler(this, initiating);
                if (!initiating.Cancel)
                    mInstalling.Add(update);
            }

            // Only packages whose phase is not DownloadCompleted are downloaded. Example: three
            // updates to install with one already downloaded gives two downloads, after which all
            // three are installed.
            var downloads = new Collection<UpdatePackage>(mInstalling.Where(u => u.DownloadPhase != DeliveryPackageDownloadPhase.DownloadCompleted).ToList());
            // If nothing is left after filtering, the form closes with OK and InstallFailed false.
            // If there is nothing to download, the install starts at once.
            if (mInstalling.Count == 0)
                Finish(DialogResult.OK);
            else if (downloads.Count > 0)
                mModel.DownloadUpdatesAsync(downloads);
            else
                Install();
        }

        private void ShowProgress(string message, int percentage)
        {
            Message = message;
            // Clamps to the bar's 0 to 100 range, so 120 shows as 100 and -5 shows as 0.
            mProgress.Value = Math.Max(0, Math.Min(100, percentage));
        }

        private void Model_DownloadUpdatesCompleted(object sender, DownloadUpdatesCompletedEventArgs e)
        {
            // A cancelled download closes with Cancel. A failed download closes with OK but sets
            // InstallFailed, so callers must check the flag rather than the dialog result.
            if (e.Cancelled)
            {
                Finish(DialogResult.Cancel);
            }
            else if (e.Error != null)
            {
                InstallFailed = true;
                Finish(DialogResult.OK);
            }
            else
            {
                Install();
            }
        }

        private void Install()
        {
            var handler = InstallInitiated;
            if (handler != null)
                handler(this, EventArgs.Empty);
            mModel.InstallUpdatesAsync(mInstalling, this);
        }

        private void Model_InstallUpdatesCompleted(object sender, InstallUpdatesCompletedEventArgs e)
        {
            RequiredRestartType = e.RequiredRestartType;
            // Both values are set before Finish, so they are already in place when the form
            // closes.
            InstallFailed = e.Error != null;
            // Finish has to come first because it rebuilds TransientActivities, which the lines
            // below read to find failed installs. Finish posts the close through BeginInvoke, so
            // RetryableUpdates is set before the form closes.
            Finish(e.Cancelled ? DialogResult.Cancel : DialogResult.OK);
            if (InstallFailed && e.Retryable)
            {
                // Collects the unique ids of failed install activities that have a package. Only
                // updates of this run with one of these ids become retryable; failed downloads do
                // not count.
                var failed = new HashSet<string>(TransientActivities.OfType<InstallUpdateActivity>().Where(a => a.IsFailure && a.UpdatePackage != null).Select(a => a.UpdatePackage.GetUniqueId()));
                RetryableUpdates = new Collection<UpdatePackage>(mInstalling.Where(u => failed.Contains(u.GetUniqueId())).ToList());
            }
        }

        /// <summary>
        /// Collects the activities of this run and closes.
        /// </summary>
        private void Finish(DialogResult result)
        {
            // The caller's activities come first, followed by the history entries whose key was
            // not in the snapshot taken in OnShown.
            var activities = mDeferredActivities.ToList();
            activities.AddRange(mModel.GetUpdateHistory(null, null, null).Where(a => !mPastActivities.Contains(Key(a))));
            TransientActivities = new ReadOnlyCollection<UpdateActivity>(activities);
            if (result == DialogResult.OK && !InstallFailed)
                mProgress.Value = 100;
            // Close is posted rather than called directly, so the completion handler that called
            // Finish can complete its own steps first.
            BeginInvoke(new MethodInvoker(() => Close(result)));
        }

        /// <summary>
        /// Identifies a history entry by its type name, its start time in ticks and its package id.
        /// For example, an install started at tick 100 of package P gives
        /// "InstallUpdateActivity100P".
        /// </summary>
        private static string Key(UpdateActivity activity)
        {
            var package = RecentUpdatesForm.PackageOf(activity);
            return activity.GetType().Name + activity.StartDateTime.Ticks + (package == null ? string.Empty : package.GetUniqueId());
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The title bar's close button cancels the work first.
            if (DialogResult == DialogResult.None && mModel != null)
            {
                // Before OnShown has created the model, the close is let through unchanged.
                e.Cancel = true;
                mModel.CancelAsync();
            }
            base.OnFormClosing(e);
        }
    }
}
