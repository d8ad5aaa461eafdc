namespace Intuit.Jalrato.Esd.WinClient.Api.Updates
{
    #region References
    using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
    using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Drawing;
    using System;
    using Intuit.Jalrato.Esd.Core.Specific.Logging;
    using Intuit.Jalrato.Esd.Core.Specific.RestartManager;
    using Intuit.Jalrato.Esd.Client.Common.Utilities;


    #endregion

    /// <summary>
    /// A dialog that notifies the user of the updates currently available and allows
    /// the user to perform the update process.
    /// </summary>
    public class UpdateDialog : BaseDialog
    {

        #region Static Fields

        /// <summary>
        /// Singleton instance of <see cref="ApiLogger"/> class for logging purposes.
        /// </summary>
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Static Methods

        /// <summary>
        /// Creates new instance of <see cref="UpdateDialog"/> class that will allow
        /// the software to be updated with the specified selection of components.
        /// </summary>
        /// <param name="applicationId">The unique identifier of the application.</param>
        /// <param name="componentIds">The list of components to be updated;
        /// or null if all components of the application are to be updated.</param>
        /// <param name="excludeApplication">True if the main application should be excluded from updates,
        /// which is appropriate when updating optional components in a running process; or false if it can be updated.</param>
        /// <returns>New instance of <see cref="UpdateDialog"/> class.</returns>
        internal static UpdateDialog CreateInstance(string applicationId, System.Collections.Specialized.StringCollection componentIds, bool excludeApplication)
        {
            // This is the only path to construction, because the constructor is private.
            return new UpdateDialog(applicationId, componentIds, excludeApplication);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Private constructor.
        /// </summary>
        /// <param name="applicationId">The unique identifier of the application.</param>
        /// <param name="componentIds">The list of components to be updated;
        /// or null if all components of the application are to be updated.</param>
        /// <param name="excludeApplication">True if the main application should be excluded from updates,
        /// which is appropriate when updating optional components in a running process; or false if it can be updated.</param>
        private UpdateDialog(string applicationId, System.Collections.Specialized.StringCollection componentIds, bool excludeApplication)
            : base(applicationId, componentIds, excludeApplication, new UXUpdateDialogData())
        {
            // These subscriptions forward the data object's events to this dialog's public events.
            // They are wired in the constructor, so they are in place before any ShowDialog call.
            UXUpdateDialogData.CustomMessageNavigated += new EventHandler<WebBrowserNavigatedEventArgs>(OnCustomMessageNavigated);
            UXUpdateDialogData.UpdateInitiating += new EventHandler<CancelEventArgs>(OnUpdateInitiating);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="UXUpdateDialogData"/> instance under the
        /// <see cref="DialogData"/> instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected UXUpdateDialogData UXUpdateDialogData
        {
            // This cast holds because the constructor always passes a UXUpdateDialogData to the
            // base. Any other DialogData type would make every member here throw
            // InvalidCastException.
            get { return (UXUpdateDialogData)DialogData; }
        }

        /// <summary>
        /// Gets or sets whether the table in the dialog will only show the user new critical updates.
        /// </summary>
        public bool CriticalUpdatesOnly
        {
            get
            {
                try
                {
                    // Every public member follows the same pattern. The call is logged; a
                    // BaseException is rethrown unchanged; any other exception is logged and
                    // wrapped in a GeneralException that keeps its message and the original as the
                    // inner exception.
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.CriticalUpdatesOnly;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    // The new value is logged before it is stored, so a failing assignment still
                    // shows up in the log with its value.
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.CriticalUpdatesOnly = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the dialog should be shown in the startup mode,
        /// using customizable messages provided for the startup mode, amongst other settings.
        /// </summary>
        public bool StartupMode
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.StartupMode;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.StartupMode = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to notify the user with a message box a
        /// with that no updates are available.
        /// </summary>
        public bool NotifyWhenNoUpdatesAvailable
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.NotifyWhenNoUpdatesAvailable;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.NotifyWhenNoUpdatesAvailable = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a custom string that will be used when the dialog shows
        /// that it is currently checking for updates. If this value is set to
        /// a null string then the default message will be shown; otherwise, the
        /// specified message will be shown.
        /// </summary>
        public string CustomCheckingForUpdatesText
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.CustomCheckingForUpdatesText;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    // Null selects the default checking-for-updates text.
                    UXUpdateDialogData.CustomCheckingForUpdatesText = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a custom string that will be used as the header text on the
        /// "updates available" page of the dialog. If this value is set to
        /// a null string then the default header will be shown; otherwise, the
        /// specified text will be shown.
        /// </summary>
        public string CustomHeaderTextForUpdatesAvailableDialog
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.CustomHeaderTextForUpdatesAvailableDialog;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.CustomHeaderTextForUpdatesAvailableDialog = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a custom string that will be used as the sub header on the
        /// "updates available" page of the dialog. If this value is set to
        /// a null string then the default message will be shown; otherwise, the
        /// specified text will be shown.
        /// </summary>
        public string CustomSubHeaderTextForUpdatesAvailableDialog
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    // The public name differs from the data member it reads, which is the
                    // Form-named one.
                    return UXUpdateDialogData.CustomSubHeaderTextForUpdatesAvailableForm;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    // This writes the same Form-named data member that the getter reads.
                    UXUpdateDialogData.CustomSubHeaderTextForUpdatesAvailableForm = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a custom string that will be used as the header text on the
        /// "updates available and selected" page of the dialog. If this value is set to
        /// a null string then the default header will be shown; otherwise, the
        /// specified text will be shown.
        /// </summary>
        public string CustomHeaderTextForInstallUpdatesDialog
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.CustomHeaderTextForInstallUpdatesDialog;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.CustomHeaderTextForInstallUpdatesDialog = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a custom string that will be used as the sub header on the
        /// "updates available and selected" page of the dialog. If this value is set to
        /// a null string then the default message will be shown; otherwise, the
        /// specified text will be shown.
        /// </summary>
        public string CustomSubHeaderTextForInstallUpdatesDialog
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.CustomSubHeaderTextForInstallUpdatesDialog;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.CustomSubHeaderTextForInstallUpdatesDialog = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a custom string that will be used as the header text on the
        /// "successful updates" page of the dialog. If this value is set to
        /// a null string then the default header will be shown; otherwise, the
        /// specified text will be shown.
        /// </summary>
        public string CustomSuccessHeaderTextForRecentUpdatesDialog
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.CustomSuccessHeaderTextForRecentUpdatesDialog;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.CustomSuccessHeaderTextForRecentUpdatesDialog = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to skip the progress dialog between the 
        /// updates available and the install updates dialog.
        /// </summary>
        public bool SkipUpdatesAvailableConfirmation
        {

            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    // This flag only passes the value through; the skipping itself happens in the
                    // dialog data.
                    return UXUpdateDialogData.SkipUpdatesAvailableConfirmation;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.SkipUpdatesAvailableConfirmation = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to skip the progress dialog between the 
        /// install updates and the successful updates dialog.
        /// </summary>
        public bool SkipSuccessConfirmation
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.SkipSuccessConfirmation;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    UXUpdateDialogData.SkipSuccessConfirmation = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised if a user has selected updates and clicked on the 'Begin Updates' button.
        /// </summary>
        public event EventHandler<CancelEventArgs> UpdateInitiating;

        /// <summary>
        /// Raised when the navigation of the custom message web browser successfully navigates.
        /// </summary>
        public event EventHandler<WebBrowserNavigatedEventArgs> CustomMessageNavigated;

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets or sets the user-selectable custom message's URL. If a value is not specified here,
        /// then the default message will be displayed. The default message is dependent upon the
        /// <see cref="NotifyWhenNoUpdatesAvailable"/> value.
        /// </summary>
        public Uri CustomMessageUri
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.CustomMessageUri;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    // Only null or a file URI is accepted. Null restores the default message,
                    // which depends on NotifyWhenNoUpdatesAvailable.
                    if (value != null && !value.IsFile)
                    {
                        // ArgumentException is not a BaseException, so the catch below wraps it.
                        // Callers therefore receive a GeneralException with this exception as the
                        // inner one.
                        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid file URI: '{0}'.", value), "CustomMessageUri");
                    }
                    // The stored value is never touched when validation fails.
                    UXUpdateDialogData.CustomMessageUri = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Raises application event <see cref="UpdateInitiating"/>.
        /// The thread that raised it will always be the calling application's main thread.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Cancel event args.</param>
        private void OnUpdateInitiating(object sender, CancelEventArgs e)
        {
            // Data events may be raised off the host's UI thread. Invoke is synchronous, so by the
            // time the raiser continues, any Cancel set on the args by the host handler is already
            // visible to it.
            if (mCallingThreadBlockerForm.InvokeRequired)
            {
                mCallingThreadBlockerForm.Invoke(new EventHandler<CancelEventArgs>(OnUpdateInitiating),
                    new object[] { sender, e });
                // The marshalled call re-enters this method on the owning thread. This return
                // prevents the handler from also running on the original thread.
                return;
            }
            mLog.Debug("Calling local OnUpdateInitiating");
            // With no subscriber, the args pass through unchanged, so the update is not cancelled
            // from here.
            if (UpdateInitiating != null)
            {
                try
                {
                    UpdateInitiating(sender, e);
                }
                catch (Exception ex)
                {
                    // An exception from the host's handler is logged and swallowed, so the update
                    // flow continues. Any Cancel value the handler set before throwing still
                    // stands.
                    mLog.Error("Failed to call local OnUpdateInitiating.", ex);
                }
            }
        }

        /// <summary>
        /// Raises application event <see cref="CustomMessageNavigated"/>.
        /// The thread that raised it will always be the calling application's main thread.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Web browser navigated event args.</param>
        private void OnCustomMessageNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // This event is marshalled the same way as UpdateInitiating, so host handlers can
            // touch their own controls directly.
            if (mCallingThreadBlockerForm.InvokeRequired)
            {
                mCallingThreadBlockerForm.Invoke(new EventHandler<WebBrowserNavigatedEventArgs>(OnCustomMessageNavigated),
                    new object[] { sender, e });
                return;
            }
            // The URL is written to the debug log for every navigation.
            mLog.Debug("Calling local OnCustomMessageNavigated with URL '" + e.Url + "'");
            if (CustomMessageNavigated != null)
            {
                try
                {
                    CustomMessageNavigated(sender, e);
                }
                catch (Exception ex)
                {
                    // A failing host handler is logged only, and navigation proceeds.
                    mLog.Error("Failed to call local OnCustomMessageNavigated.", ex);
                }
            }
        }

        #endregion

        #region Show

        /// <summary>
        /// Shows the dialog as modal.
        /// </summary>
        /// <param name="owner">Any object that implements <see cref="IWin32Window"/>
        /// that represents the top-level window that will own the modal dialog box.</param>
        /// <returns><see cref="UpdateDialogResult"/> object, containing information about the result
        /// of the dialog, including whether the user cancelled the dialog...</returns>
        public UpdateDialogResult ShowDialog(IWin32Window owner)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), owner);
                // This copies the process to exit from ApplicationRecovery into the dialog data
                // before either pass is shown, so the dialog uses the value in effect at the time
                // of the call.
                UXUpdateDialogData.ProcessToExitWhenUpdating = ApplicationRecovery.ProcessToExitWhenUpdating;
                DialogResult dialogResult;
                // The first pass always runs with the last flag false. Whether a second pass is
                // needed is read from the dialog data only after this pass returns, so the order
                // of these two steps matters.
                dialogResult = DoShowDialog(UXDialogType.Update, owner, true, false);
                if (UXUpdateDialogData.RequiresAdministrator)
                {
                    // The same Update dialog is shown a second time with the last flag set to
                    // true. Only this second pass's result counts from here on; the first pass's
                    // result is overwritten.
                    dialogResult = DoShowDialog(UXDialogType.Update, owner, true, true);
                    if (dialogResult == DialogResult.Cancel)
                    {
                        // A Cancel on the second pass is reported as deferred rather than
                        // cancelled. The model is built from the same application id, component
                        // ids and exclusion flag the dialog used, so the critical check looks at
                        // the same set of updates.
                        var model = new Advanced.UpdateManagerModel(
                            UXUpdateDialogData.ApplicationId, UXUpdateDialogData.ComponentIds, UXUpdateDialogData.ExcludeApplication);
                        // This queries the available updates again here instead of reading the
                        // dialog data. Any failure in this query falls through to the catch below
                        // and reaches the caller as an exception, not as a result.
                        bool isCritical = model.IsAnyUpdateCritical(model.GetAvailableUpdates());
                        // This early return does not store the result in the dialog data. The
                        // foreground check in the finally block therefore sees whatever result the
                        // dialog left there, if any.
                        return new UpdateDialogResult(UpdateDialogStatus.UpdatesAvailableButDeferred, isCritical);
                    }
                }
                // Any outcome other than OK, including Cancel on a single pass, is rebuilt here.
                // The status last recorded by the dialog is kept, and the second constructor
                // argument is forced to true.
                if (dialogResult != DialogResult.OK)
                {
                    // If the dialog never recorded a result, the status falls back to Cancel.
                    UpdateDialogStatus lastStatus = UpdateDialogStatus.Cancel;
                    if (UXUpdateDialogData.UpdateDialogResult != null)
                    {
                        lastStatus = UXUpdateDialogData.UpdateDialogResult.Status;
                    }
                    // The status kept here may be one the dialog recorded mid-flow, not
                    // necessarily Cancel.
                    UXUpdateDialogData.UpdateDialogResult = new UpdateDialogResult(lastStatus, true);
                }
                // An OK close that recorded no result still yields a non-null value, Cancel with
                // false. Callers therefore never receive null from this method.
                if (UXUpdateDialogData.UpdateDialogResult == null)
                {
                    UXUpdateDialogData.UpdateDialogResult = new UpdateDialogResult(UpdateDialogStatus.Cancel, false);
                }
                mLog.Debug("Returning " + UXUpdateDialogData.UpdateDialogResult);
                // This returns the stored instance itself, the same object the finally block
                // inspects.
                return UXUpdateDialogData.UpdateDialogResult;
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                throw new GeneralException(e.Message, e);
            }
            finally
            {
                // Only bring the application to the foreground if the update process
                // failed or has not been initiated. Otherwise, the application needs
                // to be terminated before the installer can run...
                if (UXUpdateDialogData.UpdateDialogResult != null && !UXUpdateDialogData.UpdateDialogResult.ExitNow)
                {
                    // This uses the current process's main window handle. If the process has no
                    // main window, the handle passed is zero.
                    OSUtilities.BringWindowToForeground(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets whether the dialog should be hidden initially
        /// instead of shown. A hidden dialog allows the user to check
        /// for updates and continue with other activities without ever
        /// seeing the dialog; otherwise, if a new update is available,
        /// the dialog will be shown. This functionality is useful for
        /// application's startup logic.
        /// </summary>
        /// <remarks>
        /// When <see cref="InitiallyHidden"/> is set to <code> true </code>,
        /// it will disable the <see cref="StartupMode"/> from showing the
        /// wizard control initially. However, the wizard will still be shown
        /// under other circumstances and situations, such as when a user
        /// manually checks for updates, an update is available,
        /// a progress is displayed, and so on.
        /// </remarks>
        public bool InitiallyHidden
        {
            get
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod());
                    return UXUpdateDialogData.InitiallyHidden;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
            set
            {
                try
                {
                    mLog.Method(MethodBase.GetCurrentMethod(), value);
                    // Hiding suppresses only the initial display in startup mode. The dialog can
                    // still appear when updates are found or progress is shown.
                    UXUpdateDialogData.InitiallyHidden = value;
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                    if (e is BaseException)
                        throw;
                    throw new GeneralException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Overrides the displayed title and description of the specified component.
        /// </summary>
        /// <param name="componentId">The id of the component to modify.</param>
        /// <param name="displayTitle">The new title to display which overrides the configuration file.</param>
        /// <param name="summary">The new description to display which overrides the configuration file.</param>
        /// <param name="releaseNotesLinkVisible">The visibility of the Release Notes Details label for this component.</param>
        public void OverridePackageDisplayProperties(string componentId, string displayTitle, string summary, bool releaseNotesLinkVisible)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), componentId, displayTitle, summary, releaseNotesLinkVisible);
                // Arguments are passed straight to the data object; the log line above records all
                // four of them.
                UXUpdateDialogData.OverridePackageDisplayProperties(componentId, displayTitle, summary, releaseNotesLinkVisible);
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                throw new GeneralException(e.Message, e);
            }
        }

        /// <summary>
        /// Sets the delivery package icon with the supplied image.
        /// </summary>
        /// <param name="componentId">The id of the component to set the icon of.</param>
        /// <param name="icon">The image for the new icon.</param>
        public void SetDeliveryPackageIcon(string componentId, Icon icon)
        {
            try
            {
                mLog.Method(MethodBase.GetCurrentMethod(), componentId, icon);
                // The icon is passed as given, with no copy made here.
                UXUpdateDialogData.SetDeliveryPackageIcon(componentId, icon);
            }
            catch (Exception e)
            {
                mLog.Error(e);
                if (e is BaseException)
                    throw;
                throw new GeneralException(e.Message, e);
            }
        }
    }
}
