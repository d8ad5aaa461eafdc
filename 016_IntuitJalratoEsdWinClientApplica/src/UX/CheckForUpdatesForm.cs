/*
 * Runs one asynchronous check for updates behind a progress bar and closes itself with the
 * outcome. OnLoad builds an UpdateManagerModel from the dialog data and starts the check. When the
 * check completes, the form closes with Cancel or OK and records a ConnectionFailedException if
 * there was an error. Canceling, whether by the button or by closing the window, only asks the
 * model to stop; the form closes when the model reports back.
 */
using System;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Checks the update server for updates and closes with OK when the check ends; ConnectionFailed
    /// tells whether the server could be reached. Cancel stops the check.
    /// </summary>
    public class CheckForUpdatesForm : BaseForm
    {
        private readonly ProgressBar mProgress;
        private UpdateManagerModel mModel;
        private bool mCanceling;

        public CheckForUpdatesForm()
        {
            Message = "Checking for updates...";
            mProgress = AddContent(new ProgressBar { Dock = DockStyle.Top, Height = 24 });
            // DialogResult.None keeps BaseForm's close handler off this button, so a click only
            // starts the cancel, and the form stays open until the check completes.
            var cancel = AddButton("Cancel", DialogResult.None);
            CancelButton = cancel;
            cancel.Click += (sender, e) => Cancel();
        }

        /// <summary>
        /// Raised when the user cancels the check.
        /// </summary>
        public event EventHandler CheckForUpdatesCanceling;

        /// <summary>
        /// The form stays invisible while it checks.
        /// </summary>
        public bool InitiallyHidden { get; set; }

        public bool ConnectionFailed { get; private set; }

        public ConnectionFailedException ConnectionFailedException { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            if (InitiallyHidden)
            {
                Opacity = 0;
                ShowInTaskbar = false;
            }
            base.OnLoad(e);
            var data = (Api.Internal.UX.UXUpdateDialogData) DialogData;
            if (!string.IsNullOrEmpty(data.CustomCheckingForUpdatesText))
                Message = data.CustomCheckingForUpdatesText;
            mModel = new UpdateManagerModel(data.ApplicationId, data.ComponentIds, data.ExcludeApplication);
            // Clamps the reported percentage to 0–100, because ProgressBar.Value throws outside
            // its range; for example, 120 shows as 100.
            mModel.CheckForUpdatesProgressChanged += (sender, args) => mProgress.Value = Math.Max(0, Math.Min(100, args.ProgressPercentage));
            mModel.CheckForUpdatesCompleted += Model_CheckForUpdatesCompleted;
            mModel.CheckForUpdatesAsync();
        }

        private void Model_CheckForUpdatesCompleted(object sender, CheckForUpdatesCompletedEventArgs e)
        {
            // A cancel started here takes precedence over any result, so a check that ends with an
            // error after the user canceled still closes as Cancel.
            if (mCanceling || e.Cancelled)
            {
                Close(DialogResult.Cancel);
                return;
            }
            if (e.Error != null)
            {
                ConnectionFailed = true;
                ConnectionFailedException = new ConnectionFailedException(e.Error, ServerUri);
            }
            Close(DialogResult.OK);
        }

        private Uri ServerUri
        {
            get
            {
                Uri server;
                // TryCreate leaves server null when the setting is missing or is not an absolute
                // URI, and ConnectionFailedException then skips the proxy lookup.
                Uri.TryCreate(ConfigurationManager.GetSettings(DialogData.ApplicationId).MessageServer, UriKind.Absolute, out server);
                return server;
            }
        }

        private void Cancel()
        {
            if (mCanceling)
                return;
            mCanceling = true;
            var handler = CheckForUpdatesCanceling;
            if (handler != null)
                handler(this, EventArgs.Empty);
            mModel.CancelAsync();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing by the title bar while checking cancels the check first.
            if (DialogResult == DialogResult.None || (DialogResult == DialogResult.Cancel && !mCanceling))
            {
                // A close that arrives while the check is running is held back and turned into a
                // cancel request. After a user cancel, the completion's Close(Cancel) gets through
                // because mCanceling is then set.
                e.Cancel = true;
                Cancel();
            }
            base.OnFormClosing(e);
        }
    }
}
