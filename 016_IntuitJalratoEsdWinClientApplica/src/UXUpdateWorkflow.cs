/*
 * Runs a chain of Windows Forms dialogs that check for updates, let the user choose them, collect
 * license answers, download and install them, and finish with a summary. Each form's FormClosed
 * handler decides which form comes next, so control moves through event callbacks rather than a
 * loop. The path goes from an internet and update check, through the available-updates list, one
 * license form for each package whose license has no answer yet, an optional custom message and
 * the install form, to a recent-updates summary with any restart prompt. Instance fields carry the
 * state shared between callbacks: the chosen updates, accepted and declined packages, processed
 * ids, restart type and connection flags. Results for the caller are written to the remote dialog
 * data, while forms are skinned from local data built from it. A failed install with retryable
 * updates switches on FallbackMode and restarts the chain, which then skips the choosing and
 * custom message steps.
 */
namespace Intuit.Jalrato.Esd.WinClient.Application.Update
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;
    using Intuit.Jalrato.Esd.Client.Common.Logging;
    using Intuit.Jalrato.Esd.Client.Common.Utilities;
    using Intuit.Jalrato.Esd.Core.Portable.Logging;
    using Intuit.Jalrato.Esd.Core.Specific.RestartManager;
    using Intuit.Jalrato.Esd.WinClient.Api;
    using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
    using Intuit.Jalrato.Esd.WinClient.Api.Content;
    using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
    using Intuit.Jalrato.Esd.WinClient.Api.Updates;
    using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
    using Intuit.Jalrato.Esd.WinClient.Application.UX;
    using Intuit.Jalrato.Esd.WinClient.Application.Update.Properties;

    /// <summary>
    /// Defines the user experience workflow for the updates dialog.
    /// </summary>
    internal class UXUpdateWorkflow : BaseUXWorkflow
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ClientLogger sLogger = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The remote (MSI now) dialog data.
        /// </summary>
        private UXUpdateDialogData mRemoteDialogData;

        /// <summary>
        /// The local dialog data.
        /// </summary>
        private UXUpdateDialogData mLocalDialogData;

        /// <summary>
        /// List of updates installed.
        /// </summary>
        private Collection<UpdatePackage> mInstalledUpdates = new Collection<UpdatePackage>();

        /// <summary>
        /// Dictionary of declined updates.
        /// </summary>
        private Dictionary<string, UpdatePackage> mDeclinedUpdates = new Dictionary<string, UpdatePackage>();

        /// <summary>
        /// Dictionary of accepted license agreements.
        /// </summary>
        private Dictionary<string, UpdatePackage> mAcceptedUpdates = new Dictionary<string, UpdatePackage>();

        /// <summary>
        /// Dictionary of processed updates.
        /// </summary>
        private Dictionary<string, bool> mProcessedUpdates = new Dictionary<string, bool>();

        /// <summary>
        /// The type of restart required.
        /// </summary>
        private RestartType mRequiredRestartType;

        /// <summary>
        /// Indicates whether the connection to the internet failed.
        /// </summary>
        private bool mConnectionFailed;

        /// <summary>
        /// Local list of updates to install.
        /// </summary>
        private Collection<UpdatePackage> mUpdatesToInstall;

        /// <summary>
        /// Indicates whether a needed download was deferred.
        /// </summary>
        private bool mDownloadDeferred;

        /// <summary>
        /// Indicates whether installation was initiated.
        /// </summary>
        private bool mInstallInitiated;

        /// <summary>
        /// Gets the dialog data.
        /// </summary>
        protected override UXDialogData LocalDialogData
        {
            get
            {
                // Forms are skinned from this local data, which the constructor builds from the
                // remote data; results meant for the caller go to RemoteDialogData instead.
                return mLocalDialogData;
            }
        }

        /// <summary>
        /// Gets the remote dialog data.
        /// </summary>
        protected override UXDialogData RemoteDialogData
        {
            get
            {
                // Returns the same object that was passed to the constructor, so writes through
                // it, such as UpdateDialogResult in Exit, reach whoever holds that instance.
                return mRemoteDialogData;
            }
        }

        /// <summary>
        /// Initializes a new instance of the UXUpdateWorkflow class.
        /// </summary>
        /// <param name="remoteDialogData">The MSI dialog data.</param>
        internal UXUpdateWorkflow(UXUpdateDialogData remoteDialogData)
        {
            // A null remoteDialogData throws here, because its StartupMode is read while the log
            // text is built.
            sLogger.Debug("Entered UXUpdateWorkflow. StartupMode = " + remoteDialogData.StartupMode);

            mRemoteDialogData = remoteDialogData;
            mLocalDialogData = new UXUpdateDialogData(remoteDialogData);

            // ProcessToExitWhenUpdating is nullable, and the process is registered with
            // ApplicationRecovery only when it has a value, before any form appears.
            if (mLocalDialogData.ProcessToExitWhenUpdating != null)
            {
                ApplicationRecovery.CreateInstance().RegisterProcessToExitWhenUpdating(mLocalDialogData.ProcessToExitWhenUpdating.Value);
            }

            if (mLocalDialogData.RequiresAdministrator)
            {
                // Administrator mode skips both the check and the list; ProcessUpdates gathers the
                // updates itself because mUpdatesToInstall is still null at this point.
                ProcessUpdates();
            }
            else
            {
                if (mLocalDialogData.StartupMode)
                {
                    // Startup mode lists the startup updates already known without going online
                    // first; otherwise a connectivity-tested check runs, and InitiallyHidden is
                    // honored only on this first call.
                    DisplayAvailableUpdates();
                }
                else
                {
                    CheckForUpdates(true, mLocalDialogData.InitiallyHidden);
                }
            }
        }

        /// <summary>
        /// Checks for updates.
        /// </summary>
        /// <param name="checkConnection">Call IsConnectedToInternet before checking for updates.</param>
        /// <param name="initiallyHidden">Tells if the update form is initially hidden.</param>
        private void CheckForUpdates(bool checkConnection, bool initiallyHidden)
        {
            sLogger.Debug("CheckForUpdates with checkConnection = " + checkConnection + " and FallbackMode = " + FallbackMode);

            // Connectivity is read even when checkConnection is false, but it is then only logged;
            // the recursive calls pass false so that a connection just made is not tested again
            // and the check form opens directly.
            var isConnectedToInternet = OSUtilities.IsConnectedToInternet;
            sLogger.Debug("isConnectedToInternet = " + isConnectedToInternet);

            if (checkConnection && !isConnectedToInternet)
            {
                // When offline, the application's configured connection method decides between the
                // native internet client dialogs and the generic ConnectToInternetForm.
                var app = ApplicationDescriptor.FromDatabase(LocalDialogData.ApplicationId);

                if ((app.InternetConnectionMethod == InternetConnectionMethod.InternetClient) && InternetClientNative.IsInternetClientAvailable())
                {
                    sLogger.Debug("InternetConnectionMethod = InternetClient && IsInternetClientAvailable");

                    // userCanceled starts false so that Connect still runs when no setup is
                    // needed; a cancel during setup skips Connect and is carried into the cancel
                    // branch below.
                    bool userCanceled = false;

                    if (InternetClientNative.NeedsInternetSetup())
                    {
                        sLogger.Debug("Running internet setup");
                        InternetClientNative.RunInternetSetup(GetOwner(), "Internet Connection Setup", out userCanceled);
                    }

                    if (!userCanceled)
                    {
                        sLogger.Debug("CheckForUpdates - before ICConnect");
                        InternetClientNative.Connect(GetOwner(), out userCanceled);
                        sLogger.Debug("CheckForUpdates - after ICConnect");
                    }

                    // A cancel ends the workflow in fallback mode; otherwise mConnectionFailed is
                    // set so that DisplayAvailableUpdates works from locally known updates and
                    // never shows the no-updates notice.
                    if (userCanceled)
                    {
                        if (FallbackMode)
                        {
                            FinishWorkflow();
                        }
                        else
                        {
                            sLogger.Debug("User canceled.. just process local updates");
                            mConnectionFailed = true;
                            DisplayAvailableUpdates();
                        }
                    }
                    else
                    {
                        // After a successful connect the method calls itself again with
                        // checkConnection false, which goes straight to CheckForUpdatesForm;
                        // initiallyHidden is also false, so the form is shown.
                        CheckForUpdates(false, false);
                    }
                }
                else
                {
                    sLogger.Debug("Use default internet connection method.. ask user to connect");

                    // This form's close handler either repeats the check or takes the same
                    // fallback-or-local path as the cancel branch above.
                    var connectForm = new ConnectToInternetForm();
                    connectForm.FormClosed += ConnectToInternetForm_FormClosed;
                    connectForm.ApplySkin(LocalDialogData);
                    ShowForm(connectForm);
                }
            }
            else
            {
                sLogger.Debug($"Launch CheckForUpdatesForm");

                // CheckForUpdatesForm performs the online check, and its outcome comes back
                // through ConnectionFailed and DialogResult in CheckForUpdatesForm_FormClosed.
                var checkForUpdatesForm = new CheckForUpdatesForm();
                checkForUpdatesForm.InitiallyHidden = initiallyHidden;
                checkForUpdatesForm.CheckForUpdatesCanceling += CheckForUpdatesForm_CheckForUpdatesCanceling;
                checkForUpdatesForm.FormClosed += CheckForUpdatesForm_FormClosed;
                checkForUpdatesForm.ApplySkin(LocalDialogData);
                ShowForm(checkForUpdatesForm);
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the ConnectToInternetForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ConnectToInternetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // OK means the user reports being connected, so the check runs again without another
            // connectivity test; any other result ends the workflow in fallback mode or shows
            // whatever updates are known locally.
            var connectForm = (ConnectToInternetForm) sender;
            sLogger.Debug($"ConnectToInternetForm_FormClosed result = {connectForm.DialogResult}");

            if (connectForm.DialogResult == DialogResult.OK)
            {
                CheckForUpdates(false, false);
            }
            else
            {
                if (FallbackMode)
                {
                    FinishWorkflow();
                }
                else
                {
                    mConnectionFailed = true;
                    DisplayAvailableUpdates();
                }
            }
        }

        /// <summary>
        /// Handles the CheckForUpdatesCanceling event of the CheckForUpdatesForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void CheckForUpdatesForm_CheckForUpdatesCanceling(object sender, EventArgs e)
        {
            sLogger.Debug("CheckForUpdatesForm_CheckForUpdatesCanceling");

            // Outside fallback mode, canceling writes Cancel to the remote data right away; a
            // failed write is logged and swallowed so that the cancel itself is not interrupted.
            if (FallbackMode)
            {
                FinishWorkflow();
            }
            else
            {
                try
                {
                    this.mRemoteDialogData.UpdateDialogResult = new UpdateDialogResult(UpdateDialogStatus.Cancel, false);
                    this.mRemoteDialogData.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                catch (Exception ex)
                {
                    sLogger.Warning("Failed to set remote dialog results.", ex);
                }
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the CheckForUpdatesForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void CheckForUpdatesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var checkForUpdatesForm = (CheckForUpdatesForm) sender;
            sLogger.Debug($"CheckForUpdatesForm_FormClosed with result {checkForUpdatesForm.DialogResult}");

            // An OK close can still carry a connection failure. A 407 proxy response leads to
            // ProxyLoginForm and any other failure to ConnectionFailedForm; an OK on either
            // retries through CheckForUpdates with checkConnection true.
            if (checkForUpdatesForm.DialogResult == DialogResult.OK)
            {
                if (checkForUpdatesForm.ConnectionFailed)
                {
                    if (checkForUpdatesForm.ConnectionFailedException.HttpStatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        sLogger.Debug("Proxy Authentication Required ... showing ProxyLoginForm");

                        var proxyLoginForm = new ProxyLoginForm();
                        proxyLoginForm.Error = checkForUpdatesForm.ConnectionFailedException;
                        proxyLoginForm.ProxyServerAddress = checkForUpdatesForm.ConnectionFailedException.ProxyUri;
                        proxyLoginForm.ProxyAuthenticationRealm = checkForUpdatesForm.ConnectionFailedException.ProxyAuthenticationRealm;
                        proxyLoginForm.FormClosed += ProxyLoginForm_FormClosed;
                        proxyLoginForm.ApplySkin(LocalDialogData);
                        ShowForm(proxyLoginForm);
                    }
                    else
                    {
                        sLogger.Debug($"ConnectionFailed ... showing ConnectionFailedForm", checkForUpdatesForm.ConnectionFailedException);

                        var connectionFailedForm = new ConnectionFailedForm();
                        connectionFailedForm.Error = checkForUpdatesForm.ConnectionFailedException;
                        connectionFailedForm.FormClosed += ConnectionFailedForm_FormClosed;
                        connectionFailedForm.ApplySkin(LocalDialogData);
                        ShowForm(connectionFailedForm);
                    }
                }
                else
                {
                    sLogger.Debug("Check for updates was successful... displaying the updates");
                    DisplayAvailableUpdates();
                }
            }
            else
            {
                // A non-OK close does nothing further in fallback mode; otherwise ExitThread is
                // called without an update result being written here.
                if (!FallbackMode)
                {
                    sLogger.Debug("Exiting Thread");
                    ExitThread();
                }
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the ProxyLoginForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ProxyLoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var proxyLoginForm = (ProxyLoginForm) sender;
            sLogger.Debug($"ProxyLoginForm_FormClosed result = {proxyLoginForm.DialogResult}");

            // OK after the proxy credentials are entered repeats the full check, including the
            // connectivity test; any other result follows the same fallback-or-local path as the
            // other connection forms.
            if (proxyLoginForm.DialogResult == DialogResult.OK)
            {
                CheckForUpdates(true, false);
            }
            else
            {
                if (FallbackMode)
                {
                    FinishWorkflow();
                }
                else
                {
                    mConnectionFailed = true;
                    DisplayAvailableUpdates();
                }
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the ConnectionFailedForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ConnectionFailedForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var connectionFailedForm = (ConnectionFailedForm) sender;
            sLogger.Debug($"ConnectionFailedForm_FormClosed result = {connectionFailedForm.DialogResult}");

            // Retrying from the failure form also tests connectivity again before the check form
            // opens.
            if (connectionFailedForm.DialogResult == DialogResult.OK)
            {
                CheckForUpdates(true, false);
            }
            else
            {
                if (FallbackMode)
                {
                    FinishWorkflow();
                }
                else
                {
                    mConnectionFailed = true;
                    DisplayAvailableUpdates();
                }
            }
        }

        /// <summary>
        /// Displays the available updates.
        /// </summary>
        private void DisplayAvailableUpdates()
        {
            // In fallback mode no list is shown: ProcessUpdates gathers updates through the
            // processed-id filter in GetUpdates and sends them straight to license handling.
            if (FallbackMode)
            {
                ProcessUpdates();
            }
            else
            {
                var updates = GetUpdates();
                sLogger.Debug("Processing " + updates.Count + " updates");

                if (updates.Count > 0)
                {
                    // A null theme counts as Default, so only an explicitly non-default theme
                    // selects the minimal form.
                    if ((mLocalDialogData.UXSettings.Theme == null) || (mLocalDialogData.UXSettings.Theme == UXSettingsDescriptor.UXTheme.Default))
                    {
                        // Normal
                        sLogger.Debug("Launching UpdatesAvailableForm");

                        var updatesAvailableForm = new UpdatesAvailableForm(mLocalDialogData.SkipUpdatesAvailableConfirmation);
                        updatesAvailableForm.AvailableUpdates = updates;
                        // The remind-me-later option is offered only in startup mode, and the
                        // minimal form below gets no such option.
                        updatesAvailableForm.ShowRemindMeLaterOption = mLocalDialogData.StartupMode;
                        updatesAvailableForm.FormClosed += UpdatesAvailableForm_FormClosed;
                        updatesAvailableForm.ApplySkin(LocalDialogData);
                        ShowForm(updatesAvailableForm);
                    }
                    else
                    {
                        // Minimal
                        sLogger.Debug("Launching UpdatesAvailableMinimalForm");

                        var updatesAvailableForm = new UpdatesAvailableMinimalForm(mLocalDialogData.SkipUpdatesAvailableConfirmation);
                        updatesAvailableForm.AvailableUpdates = updates;
                        updatesAvailableForm.FormClosed += UpdatesAvailableMinimalForm_FormClosed;
                        updatesAvailableForm.ApplySkin(LocalDialogData);
                        ShowForm(updatesAvailableForm);
                    }
                }
                else if ((mLocalDialogData.NotifyWhenNoUpdatesAvailable) && (!mLocalDialogData.StartupMode) && (!mConnectionFailed))
                {
                    // The no-updates notice needs all three conditions: the notify flag set, not
                    // startup mode, and no connection failure, so a run that could not go online
                    // never reports that nothing is available.
                    sLogger.Debug("Launching NoUpdatesAvailableForm");

                    var noUpdatesForm = new NoUpdatesAvailableForm();
                    noUpdatesForm.CriticalOnly = mLocalDialogData.CriticalUpdatesOnly;
                    noUpdatesForm.FormClosed += NoUpdatesAvailableForm_FormClosed;
                    noUpdatesForm.ApplySkin(LocalDialogData);
                    ShowForm(noUpdatesForm);
                }
                else
                {
                    // Exit writes the result and closes the workflow, then Environment.Exit(0)
                    // ends the whole process at once, so nothing after this call runs, including
                    // any pending form events.
                    sLogger.Debug("Exiting with status = NoUpdatesAvailable");
                    Exit(UpdateDialogStatus.NoUpdatesAvailable, false);
                    System.Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Gets the appropriate list of updates.
        /// </summary>
        /// <returns>List of updates.</returns>
        private Collection<UpdatePackage> GetUpdates()
        {
            // A new UpdateManagerModel is built on each call from the application id, the
            // component ids and the exclusion flag, so each call reads the model's current lists
            // rather than a list kept by this class.
            var updateManagerModel = new UpdateManagerModel(LocalDialogData.ApplicationId, LocalDialogData.ComponentIds, LocalDialogData.ExcludeApplication);

            if (FallbackMode)
            {
                sLogger.Debug("Getting fallback updates (FallbackMode = true)");

                // Avoid infinite loop
                var filteredUpdates = new Collection<UpdatePackage>();
                var updates = updateManagerModel.GetAvailableUpdates();

                foreach (var update in updates)
                {
                    // An update is kept if it was never processed or was marked true as retryable
                    // after a failed install, and dropped if it was marked false. For example, if
                    // A and B were installed and only A is retryable, A maps to true and B to
                    // false, so the next pass gets A and any new ids but not B, which keeps the
                    // fallback from repeating the same work.
                    if (!mProcessedUpdates.ContainsKey(update.GetUniqueId()) || mProcessedUpdates[update.GetUniqueId()])
                    {
                        filteredUpdates.Add(update);
                    }
                }

                return filteredUpdates;
            }
            else
            {
                if (mLocalDialogData.StartupMode)
                {
                    sLogger.Debug("Getting available startup updates (StartupMode = true)");
                    // Startup mode uses the model's startup list and ignores CriticalUpdatesOnly.
                    return updateManagerModel.GetAvailableStartupUpdates();
                }
                else
                {
                    if (mLocalDialogData.CriticalUpdatesOnly)
                    {
                        sLogger.Debug("Getting critical updates (CriticalUpdatesOnly = true)");

                        var availableUpdates = updateManagerModel.GetAvailableUpdates();
                        var criticalUpdates = new Collection<UpdatePackage>();

                        foreach (var update in availableUpdates)
                        {
                            // Only updates whose Importance equals Critical pass; when there are
                            // none, the empty collection leads DisplayAvailableUpdates to the
                            // no-updates notice or the exit path.
                            if (update.Importance == UpdateImportance.Critical)
                            {
                                criticalUpdates.Add(update);
                            }
                        }

                        sLogger.Debug($"criticalUpdates Count = {criticalUpdates.Count}");
                        return criticalUpdates;
                    }
                    else
                    {
                        sLogger.Debug("Getting available updates");
                        return updateManagerModel.GetAvailableUpdates();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the NoUpdatesAvailableForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void NoUpdatesAvailableForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            sLogger.Debug("NoUpdatesAvailableForm_FormClosed");
            // Closing the no-updates notice always exits with NoUpdatesAvailable and exitNow
            // false, whatever result the form returned.
            Exit(UpdateDialogStatus.NoUpdatesAvailable, false);
        }

        /// <summary>
        /// Handles the FormClosed event of the UpdatesAvailableForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void UpdatesAvailableForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var updatesAvailableForm = (UpdatesAvailableForm) sender;
            sLogger.Debug($"UpdatesAvailableForm_FormClosed. Result = {updatesAvailableForm.DialogResult}. UpdateNow = {updatesAvailableForm.UpdateNow}");

            // The install goes ahead only when the form returned OK and UpdateNow is set; every
            // other close, such as remind-me-later or cancel, counts as a deferral.
            if ((updatesAvailableForm.DialogResult == DialogResult.OK) && updatesAvailableForm.UpdateNow)
            {
                if (updatesAvailableForm.RequiresAdministratorToUpdate)
                {
                    sLogger.Debug("Setting RequiresAdministrator and exiting");
                    // RequiresAdministrator is written to the remote data so the caller can see
                    // it, and no UpdateDialogResult is set before ExitThread.
                    mRemoteDialogData.RequiresAdministrator = true;
                    ExitThread();
                }
                else
                {
                    // The form's AvailableUpdates property becomes the install list, so whatever
                    // that collection holds when the form closes is what ProcessUpdates works on.
                    mUpdatesToInstall = updatesAvailableForm.AvailableUpdates;
                    sLogger.Debug("UpdatesToInstall Count = " + mUpdatesToInstall.Count);
                    ProcessUpdates();
                }
            }
            else
            {
                // exitNow follows CriticalUpdatesAvailable, which queries the model again, so
                // deferring while a critical update is pending asks for an immediate exit.
                if (CriticalUpdatesAvailable)
                {
                    sLogger.Debug("Setting status to UpdatesAvailableButDeferred and exit");
                    Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, true);
                }
                else
                {
                    sLogger.Debug("Setting status to UpdatesAvailableButDeferred and don't exit");
                    Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, false);
                }
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the UpdatesAvailableMinimalForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void UpdatesAvailableMinimalForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var updatesAvailableMinimalForm = (UpdatesAvailableMinimalForm) sender;
            sLogger.Debug($"UpdatesAvailableMinimalForm_FormClosed. Result = {updatesAvailableMinimalForm.DialogResult}.");

            // Unlike the normal form there is no UpdateNow check here: any OK close starts the
            // install.
            if (updatesAvailableMinimalForm.DialogResult == DialogResult.OK)
            {
                if (updatesAvailableMinimalForm.RequiresAdministratorToUpdate)
                {
                    sLogger.Debug("Setting RequiresAdministrator and exiting");
                    mRemoteDialogData.RequiresAdministrator = true;
                    ExitThread();
                }
                else
                {
                    mUpdatesToInstall = updatesAvailableMinimalForm.AvailableUpdates;
                    sLogger.Debug("UpdatesToInstall Count = " + mUpdatesToInstall.Count);
                    ProcessUpdates();
                }
            }
            else
            {
                if (CriticalUpdatesAvailable)
                {
                    sLogger.Debug("Setting status to UpdatesAvailableButDeferred and exit");
                    Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, true);
                }
                else
                {
                    sLogger.Debug("Setting status to UpdatesAvailableButDeferred and don't exit");
                    Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, false);
                }
            }
        }

        /// <summary>
        /// Processes the updates.
        /// </summary>
        private void ProcessUpdates()
        {
            // A null list means nothing has been chosen yet, as in administrator mode, in fallback
            // mode, or after a failed install reset it; GetUpdates then supplies the list.
            if (mUpdatesToInstall == null)
            {
                mUpdatesToInstall = GetUpdates();
            }

            foreach (var update in mUpdatesToInstall)
            {
                // An id is added as false only when it is absent, so a true mark left by a failed
                // install survives and keeps that update eligible in the fallback GetUpdates.
                if (!mProcessedUpdates.ContainsKey(update.GetUniqueId()))
                {
                    mProcessedUpdates.Add(update.GetUniqueId(), false);
                }
            }

            // License handling starts at the first update, and every later step is reached from
            // it.
            HandleEula(0);
        }

        /// <summary>
        /// Handles the end user license agreements.
        /// </summary>
        /// <param name="index">The index of the current update.</param>
        private void HandleEula(int index)
        {
            sLogger.Debug("Handling EULAs");

            // The loop skips updates that have no license or whose license already has a recorded
            // answer, and stops at the first one that needs a form; processing then continues from
            // that form's close handler.
            while (index < mUpdatesToInstall.Count)
            {
                var update = mUpdatesToInstall[index];
                var key = update.GetUniqueId();

                if (update.HasEndUserLicenseAgreement && !mAcceptedUpdates.ContainsKey(key) && !mDeclinedUpdates.ContainsKey(key))
                {
                    sLogger.Debug("Launching EulaForm for " + key);

                    EulaForm eulaForm = new EulaForm();

                    // When the form closes, the answer is recorded under the update's id and
                    // HandleEula runs again; the loop then steps past this update because its key
                    // is now in one of the two dictionaries. OK means accepted, and any other
                    // result, including closing the window, counts as declined. key and update are
                    // declared inside the loop, so each handler holds its own package.
                    eulaForm.FormClosed += (sender, e) =>
                        {
                            sLogger.Debug($"EulaForm_FormClosed with result = {eulaForm.DialogResult}");

                            if (eulaForm.DialogResult != DialogResult.OK)
                            {
                                mDeclinedUpdates.Add(key, update);
                            }
                            else
                            {
                                mAcceptedUpdates.Add(key, update);
                            }

                            HandleEula(index++);
                        };

                    eulaForm.UpdatePackage = update;
                    eulaForm.ApplySkin(LocalDialogData);
                    ShowForm(eulaForm);
                    // Returning here leaves the rest of the loop to the close handler, so only one
                    // license form is open at a time.
                    return;
                }

                index++;
            }

            sLogger.Debug("DeclinedUpdates Count = " + mDeclinedUpdates.Count);
            sLogger.Debug("AcceptedUpdates Count = " + mAcceptedUpdates.Count);
            sLogger.Debug("UpdatesToInstall Count = " + mUpdatesToInstall.Count);

            // In fallback mode only an empty list stops the chain; declined licenses do not end
            // the workflow, and no custom message is shown.
            if (FallbackMode)
            {
                if (mUpdatesToInstall.Count <= 0)
                {
                    sLogger.Debug("There are no updates to install, but we're in Fallback Mode.. just showing results");
                    FinishWorkflow();
                }
                else
                {
                    HandleDownloadAndInstall(true);
                }
            }
            else
            {
                // Equal counts mean every update was declined: for example, 2 updates with 2
                // declined go to the summary. An empty list also matches, since 0 equals 0.
                if (mDeclinedUpdates.Count == mUpdatesToInstall.Count)
                {
                    sLogger.Debug("All EULAs were declined and there are no other updates to process.. showing RecentUpdatesForm");
                    FinishWorkflow();
                }
                else
                {
                    // When a custom message URI is set, that page must be confirmed before
                    // download and install.
                    if (mLocalDialogData.CustomMessageUri != null)
                    {
                        HandleCustomMessage();
                    }
                    else
                    {
                        HandleDownloadAndInstall(true);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the custom message.
        /// </summary>
        private void HandleCustomMessage()
        {
            sLogger.Debug($"Launching CustomMessageForm with CustomMessageUri = {mLocalDialogData.CustomMessageUri}");

            var customMessageForm = new CustomMessageForm();
            // The navigated handler passes each page change to the remote data together with the
            // form's window handle.
            customMessageForm.CustomMessageNavigated += CustomMessageForm_CustomMessageNavigated;
            customMessageForm.CustomMessageUri = mLocalDialogData.CustomMessageUri;
            customMessageForm.FormClosed += CustomMessageForm_FormClosed;
            customMessageForm.ApplySkin(LocalDialogData);
            ShowForm(customMessageForm);
        }

        /// <summary>
        /// Handles the CustomMessageNavigated event of the CustomMessageForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void CustomMessageForm_CustomMessageNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            try
            {
                sLogger.Debug($"Calling remote OnCustomMessageNavigated with URL '{e.Url}'");
                var customMessageForm = (CustomMessageForm) sender;
                // The window handle is passed as a 64-bit integer; any failure in the remote call
                // is logged as an error, and the form stays open.
                var handle = customMessageForm.Handle.ToInt64();
                mRemoteDialogData.OnCustomMessageNavigated(handle, e.Url);
            }
            catch (Exception ex)
            {
                sLogger.Error("Failed to call remote OnCustomMessageNavigated.", ex);
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the CustomMessageForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void CustomMessageForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var customMessageForm = (CustomMessageForm) sender;
            sLogger.Debug($"CustomMessageForm_FormClosed with result = {customMessageForm.DialogResult}");

            // Any result other than OK defers the updates and asks for an immediate exit only if a
            // critical update is available; OK goes on to download and install with the
            // connectivity test.
            if (customMessageForm.DialogResult != DialogResult.OK)
            {
                var criticalUpdatesAvailable = CriticalUpdatesAvailable;
                Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, criticalUpdatesAvailable);
            }
            else
            {
                HandleDownloadAndInstall(true);
            }
        }

        /// <summary>
        /// Handles checking for a connection when needed and downloading and installing the updates.
        /// </summary>
        private void HandleDownloadAndInstall(bool checkConnection)
        {
            sLogger.Debug("HandleDownloadAndInstall with checkConnection = " + checkConnection);

            // Connectivity matters only when some non-declined update still needs a download; a
            // fully downloaded set goes straight to the install form.
            if (checkConnection)
            {
                var isConnectedToInternet = OSUtilities.IsConnectedToInternet;
                sLogger.Debug("isConnectedToInternet = " + isConnectedToInternet);

                if (IsDownloadNeeded() && !isConnectedToInternet)
                {
                    var app = ApplicationDescriptor.FromDatabase(LocalDialogData.ApplicationId);

                    if ((app.InternetConnectionMethod == InternetConnectionMethod.InternetClient) && InternetClientNative.IsInternetClientAvailable())
                    {
                        sLogger.Debug("InternetConnectionMethod = InternetClient && IsInternetClientAvailable");

                        // This is the same native client sequence as in CheckForUpdates: optional
                        // setup, then connect, with a cancel at either step skipping the rest.
                        bool userCanceled = false;

                        if (InternetClientNative.NeedsInternetSetup())
                        {
                            sLogger.Debug("Running internet setup");
                            InternetClientNative.RunInternetSetup(GetOwner(), "Internet Connection Setup", out userCanceled);
                        }

                        if (!userCanceled)
                        {
                            sLogger.Debug("CheckForUpdates - before ICConnect");
                            InternetClientNative.Connect(GetOwner(), out userCanceled);
                            sLogger.Debug("CheckForUpdates - after ICConnect");
                        }

                        // A cancel marks the download as deferred. If no non-declined update is
                        // downloaded yet, the workflow ends, with the summary in fallback mode and
                        // with UpdatesAvailableButDeferred otherwise. If something is ready,
                        // control falls through to install it, and GetDeferredUpdateActivities
                        // reports the rest as needing a download.
                        if (userCanceled)
                        {
                            sLogger.Debug("User canceled.. ");
                            mDownloadDeferred = true;

                            // If there are no updates ready to install, then fallback or exit.
                            if (!AreAnyFullyDownloadedUpdatesReadyToInstall())
                            {
                                if (FallbackMode)
                                {
                                    FinishWorkflow();
                                }
                                else
                                {
                                    var criticalUpdatesAvailable = CriticalUpdatesAvailable;
                                    sLogger.Debug("Exiting with status UpdatesAvailableButDeferred ");
                                    Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, criticalUpdatesAvailable);
                                }

                                return;
                            }
                        }
                    }
                    else
                    {
                        sLogger.Debug("Use default internet connection method.. ask user to connect");

                        // This form's close handler calls this method again with checkConnection
                        // false, so the install form opens without a second connectivity test.
                        var connectForm = new ConnectToInternetForm();
                        connectForm.FormClosed += ConnectToInternetForm_DownloadUpdates_FormClosed;
                        connectForm.ApplySkin(LocalDialogData);
                        ShowForm(connectForm);
                        return;
                    }
                }
            }

            LocalDialogData.OwnerHandle = IntPtr.Zero;

            sLogger.Debug("Launching InstallUpdatesForm");

            // The deferred activities are computed here and handed to the install form, so
            // declines and deferrals recorded before this point go with it.
            var f = new InstallUpdatesForm(GetDeferredUpdateActivities());
            f.FormClosed += InstallUpdatesForm_FormClosed;

            // In fallback mode InstallInitiated and UpdateInitiating stay unhooked, so
            // mInstallInitiated is not set and the remote OnUpdateInitiating callback is not
            // called on this pass.
            if (FallbackMode)
            {
                sLogger.Debug("Skipping hook events since we're in Fallback Mode -  we already called them");
            }
            else
            {
                sLogger.Debug("Hooking up custom event handlers");
                f.InstallInitiated += InstallUpdatesForm_InstallInitiated;
                f.UpdateInitiating += InstallUpdatesForm_UpdateInitiating;
            }

            f.UpdatesToInstall = mUpdatesToInstall;
            f.ApplySkin(LocalDialogData);
            ShowForm(f);

            sLogger.Debug("Calling BringWindowToForeground");
            OSUtilities.BringWindowToForeground(f.Handle);
        }

        /// <summary>
        /// Handles the FormClosed event of the ConnectToInternetForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ConnectToInternetForm_DownloadUpdates_FormClosed(object sender, FormClosedEventArgs e)
        {
            var connectForm = (ConnectToInternetForm) sender;
            sLogger.Debug($"ConnectToInternetForm_DownloadUpdates_FormClosed with result = {connectForm.DialogResult}");

            // A non-OK close marks the download as deferred and, when nothing is ready to install,
            // ends with the summary or a deferred exit, as a native cancel does; otherwise the
            // install form opens for whatever is ready.
            if (connectForm.DialogResult != DialogResult.OK)
            {
                mDownloadDeferred = true;

                // If there are no updates ready to install, then fallback or exit.
                if (!AreAnyFullyDownloadedUpdatesReadyToInstall())
                {
                    if (FallbackMode)
                    {
                        FinishWorkflow();
                    }
                    else
                    {
                        var criticalUpdatesAvailable = CriticalUpdatesAvailable;
                        sLogger.Debug("Exiting with status of UpdatesAvailableButDeferred");
                        Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, criticalUpdatesAvailable);
                    }

                    return;
                }
            }

            // An OK close also arrives here, and checkConnection false means the user's OK is
            // taken as it stands, without another test.
            HandleDownloadAndInstall(false);
        }

        /// <summary>
        /// Handles the InstallInitiated event of the InstallUpdatesForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void InstallUpdatesForm_InstallInitiated(object sender, EventArgs e)
        {
            try
            {
                // mInstallInitiated is set before the remote write, so even if the write fails,
                // the summary's close handler can still report InstallCompleted.
                this.mInstallInitiated = true;
                var status = UpdateDialogStatus.InstallInitiated;
                this.mRemoteDialogData.UpdateDialogResult = new UpdateDialogResult(status, false);
                sLogger.Debug($"InstallUpdatesForm_InstallInitiated with result = {status}");
            }
            catch (Exception ex)
            {
                sLogger.Warning("Failed to set remote update dialog result.", ex);
            }
        }

        /// <summary>
        /// Handles the UpdateInitiating event of the InstallUpdatesForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void InstallUpdatesForm_UpdateInitiating(object sender, CancelEventArgs e)
        {
            try
            {
                sLogger.Debug("Calling remote OnUpdateInitiating");
                var f = (InstallUpdatesForm) sender;
                var handle = f.Handle.ToInt64();
                // The remote callback's return value decides e.Cancel; if the call throws, the
                // error is logged and e.Cancel keeps the value it already had.
                e.Cancel = mRemoteDialogData.OnUpdateInitiating(handle);
            }
            catch (Exception ex)
            {
                sLogger.Error("Failed to call remote OnUpdateInitiating.", ex);
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the InstallUpdatesForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void InstallUpdatesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = (InstallUpdatesForm) sender;

            sLogger.Debug($"InstallUpdatesForm_FormClosed with result {form.DialogResult}");

            // A non-OK close ends without a result: with the summary in fallback mode and with
            // ExitThread otherwise.
            if (form.DialogResult != DialogResult.OK)
            {
                if (FallbackMode)
                {
                    FinishWorkflow();
                }
                else
                {
                    ExitThread();
                }

                return;
            }

            // All updates in the install list are appended to mInstalledUpdates, which grows
            // across fallback passes and is later handed to RestartApplicationsForm.
            foreach (var update in mUpdatesToInstall)
            {
                mInstalledUpdates.Add(update);
            }

            // The restart type is passed by reference so that SetRequiredRestartType can update
            // the field from this form's result.
            InstallUpdatesForm.SetRequiredRestartType(form.RequiredRestartType, ref mRequiredRestartType);

            // A fallback pass starts only when the install failed and at least one update is
            // retryable; a failure with nothing retryable goes to the summary just like a success.
            if (form.InstallFailed && form.RetryableUpdates.Count > 0)
            {
                sLogger.Warning("At least one update failed. Falling back.");

                foreach (var update in form.RetryableUpdates)
                {
                    // Retryable ids are set to true so that the fallback GetUpdates keeps them;
                    // ids from this pass that are not retryable stay false and are filtered out.
                    this.mProcessedUpdates[update.GetUniqueId()] = true;
                }

                // Resetting the list and the connection and deferral flags makes the next pass
                // gather a fresh list and test connectivity again; nothing in this class sets
                // FallbackMode back, so it stays on for the rest of the workflow.
                mUpdatesToInstall = null;
                mConnectionFailed = false;
                mDownloadDeferred = false;
                FallbackMode = true;

                CheckForUpdates(true, false);
            }
            else
            {
                // The install form's transient activities are passed on, so the summary shows this
                // pass's results merged with the recorded history.
                FinishWorkflow(form.TransientActivities);
            }
        }

        /// <summary>
        /// Determines whether any of the updates require downloading.
        /// </summary>
        /// <returns>True if download is needed, otherwise false.</returns>
        private bool IsDownloadNeeded()
        {
            // Returns true at the first non-declined update whose phase is not DownloadCompleted.
            // Declined updates never need a download, and an empty or fully downloaded list gives
            // false.
            foreach (var update in mUpdatesToInstall)
            {
                var uniqueId = update.GetUniqueId();

                if (mDeclinedUpdates.ContainsKey(uniqueId))
                {
                    sLogger.Debug($"Skipping {uniqueId} because it's declined");
                    continue;
                }

                var phase = update.DownloadPhase;
                if (phase != DeliveryPackageDownloadPhase.DownloadCompleted)
                {
                    sLogger.Debug($"Download needed - {uniqueId} has a phase of {phase}");
                    return true;
                }
            }

            sLogger.Debug("Download not needed");
            return false;
        }

        /// <summary>
        /// Determines whether any of the non-declined updates is fully downloaded and ready to install.
        /// </summary>
        /// <returns>True if an update is ready to install, otherwise false.</returns>
        private bool AreAnyFullyDownloadedUpdatesReadyToInstall()
        {
            // Works like IsDownloadNeeded but looks for completion: it returns true at the first
            // non-declined update already DownloadCompleted. For example, with three updates where
            // only the declined one is DownloadCompleted, the result is false because that one is
            // skipped.
            foreach (var update in mUpdatesToInstall)
            {
                var uniqueId = update.GetUniqueId();

                if (mDeclinedUpdates.ContainsKey(uniqueId))
                {
                    continue;
                }

                var phase = update.DownloadPhase;
                if (phase == DeliveryPackageDownloadPhase.DownloadCompleted)
                {
                    sLogger.Debug($"{uniqueId} has been fully download and is ready to install ");
                    return true;
                }
            }

            sLogger.Debug("Nothing is fully downloaded and ready to install. Sigh.");
            return false;
        }

        /// <summary>
        /// Finishes the workflow.
        /// </summary>
        private void FinishWorkflow()
        {
            // This overload is used when no install form ran or it was left early, so only the
            // deferred activities, declines and undownloaded updates, are passed on to be merged
            // with history.
            var deferredUpdateActivities = GetDeferredUpdateActivities();
            FinishWorkflow(new ReadOnlyCollection<UpdateActivity>(deferredUpdateActivities));
        }

        /// <summary>
        /// Finishes the workflow.
        /// </summary>
        /// <param name="updateActivities">List of update update activities.</param>
        private void FinishWorkflow(ReadOnlyCollection<UpdateActivity> updateActivities)
        {
            sLogger.Debug("Launching recentUpdatesForm");

            // The check stops at the first unsuccessful activity, past ones included, so a failure
            // anywhere in the merged list keeps the success confirmation from being skipped.
            var activities = AppendUnacknowledgedActivities(updateActivities);
            var someFailed = false;

            foreach (var updateActivity in activities)
            {
                if (!updateActivity.IsSuccessful)
                {
                    someFailed = true;
                    break;
                }
            }

            // The flag passed is true only when the dialog data asks to skip the success
            // confirmation and no activity failed.
            var recentUpdatesForm = new RecentUpdatesForm(mLocalDialogData.SkipSuccessConfirmation && !someFailed);
            recentUpdatesForm.IsCurrent = true;

            recentUpdatesForm.RecentUpdates = RecentUpdatesForm.SortRecentUpdates(activities);

            // When the merged activity count equals the declined count outside fallback mode,
            // closing the summary defers instead of going to restart handling. For example, 2
            // declined updates and 2 activities match, while any past activity from history raises
            // the count and selects the other handler.
            if (!FallbackMode && (activities.Count == mDeclinedUpdates.Count))
            {
                recentUpdatesForm.FormClosed += RecentUpdatesForm_AllEulasDeclined_FormClosed;
            }
            else
            {
                recentUpdatesForm.FormClosed += RecentUpdatesForm_InstallUpdatesCompleted_FormClosed;
            }

            recentUpdatesForm.ApplySkin(LocalDialogData);
            ShowForm(recentUpdatesForm);
        }

        /// <summary>
        /// The protected AppendUnacknowledgedActivities method.
        /// </summary>
        /// <param name="transientActivities">The transientActivities parameter value.</param>
        /// <returns>The list of update activities.</returns>
        protected ReadOnlyCollection<UpdateActivity> AppendUnacknowledgedActivities(ReadOnlyCollection<UpdateActivity> transientActivities)
        {
            // The key is the version independent id of the update package
            var updateActivities = new SortedList<string, UpdateActivity>();

            // Activities are keyed by VersionIndependentId, so several versions of one package
            // collapse into one entry, and on a clash Compare picks which one to keep. Transient
            // activities are merged first, then the recorded past activities from a new
            // UpdateManagerModel.
            foreach (var transientActivity in transientActivities)
            {
                var key = transientActivity.UpdatePackage.VersionIndependentId;

                if (updateActivities.ContainsKey(key))
                {
                    updateActivities[key] = Compare(updateActivities[key], transientActivity);
                }
                else
                {
                    updateActivities[key] = transientActivity;
                }
            }

            var updateManagerModel = new UpdateManagerModel(LocalDialogData.ApplicationId, LocalDialogData.ComponentIds, LocalDialogData.ExcludeApplication);
            var pastActivities = updateManagerModel.RecentUpdateActivities;

            foreach (var pastActivity in pastActivities)
            {
                var key = pastActivity.UpdatePackage.VersionIndependentId;

                if (updateActivities.ContainsKey(key))
                {
                    updateActivities[key] = Compare(updateActivities[key], pastActivity);
                }
                else
                {
                    updateActivities[key] = pastActivity;
                }
            }

            // The values come out in the SortedList's key order, one activity for each package.
            return new ReadOnlyCollection<UpdateActivity>(updateActivities.Values);
        }

        /// <summary>
        /// Chooses between two activities for the same package. They are ordered by EndDateTime,
        /// and the later one wins unless it is a cancel while the earlier one is not. For example,
        /// with ends at time 5 as a success and time 9 as a cancel, the result is the one ending at
        /// 5; with 5 as a cancel and 9 as a success, or both successful, it is the one ending at 9.
        /// If both are cancels the later one is returned, and on equal end times activity2 counts
        /// as the later one.
        /// </summary>
        private UpdateActivity Compare(UpdateActivity activity1, UpdateActivity activity2)
        {
            var first = activity1;
            var second = activity2;

            if (first.EndDateTime > second.EndDateTime)
            {
                first = activity2;
                second = activity1;
            }

            if (first.IsCancel)
            {
                return second;
            }

            if (second.IsCancel)
            {
                return first;
            }

            return second;
        }

        /// <summary>
        /// Handles the FormClosed event of the RecentUpdatesForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void RecentUpdatesForm_AllEulasDeclined_FormClosed(object sender, FormClosedEventArgs e)
        {
            sLogger.Debug("RecentUpdatesForm_AllEulasDeclined_FormClosed");
            // This handler is reached only from a summary whose activities were all declined
            // licenses. The result is a deferral, with an immediate exit requested while a
            // critical update is still available.
            var criticalUpdatesAvailable = CriticalUpdatesAvailable;
            Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, criticalUpdatesAvailable);
        }

        /// <summary>
        /// Handles the FormClosed event of the RecentUpdatesForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void RecentUpdatesForm_InstallUpdatesCompleted_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A computer restart takes precedence over an application restart. With neither, the
            // status depends on whether the install form raised InstallInitiated on a non-fallback
            // pass.
            if (mRequiredRestartType == RestartType.ComputerRestart)
            {
                sLogger.Debug("Launching RestartRequiredForm");

                var restartForm = new RestartRequiredForm();
                restartForm.FormClosed += RestartRequiredForm_FormClosed;
                restartForm.ApplySkin(LocalDialogData);
                ShowForm(restartForm);
            }
            else if (mRequiredRestartType == RestartType.ApplicationRestart)
            {
                sLogger.Debug("Launching RestartApplicationsForm");

                var restartApplicationsForm = new RestartApplicationsForm();
                restartApplicationsForm.FormClosed += RestartApplicationsForm_FormClosed;
                restartApplicationsForm.InstalledUpdates = mInstalledUpdates;
                // The restart form is kept on top and receives every update installed in any pass.
                restartApplicationsForm.TopMost = true;
                restartApplicationsForm.ApplySkin(LocalDialogData);
                ShowForm(restartApplicationsForm);
            }
            else
            {
                if (mInstallInitiated)
                {
                    sLogger.Debug("mInstallInitiated = true. Exiting with status InstallCompleted.");
                    Exit(UpdateDialogStatus.InstallCompleted, false);
                }
                else
                {
                    sLogger.Debug("mInstallInitiated = false. Exiting with status UpdatesAvailableButDeferred.");
                    var criticalUpdatesAvailable = CriticalUpdatesAvailable;
                    Exit(UpdateDialogStatus.UpdatesAvailableButDeferred, criticalUpdatesAvailable);
                }
            }
        }

        /// <summary>
        /// Handles the FormClosed event of the RestartApplicationsForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void RestartApplicationsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            sLogger.Debug("RestartApplicationsForm_FormClosed");
            // Closing the application restart form always reports InstallCompleted with exitNow
            // false.
            Exit(UpdateDialogStatus.InstallCompleted, false);
        }

        /// <summary>
        /// Handles the FormClosed event of the RestartRequiredForm class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void RestartRequiredForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var restartRequiredForm = (RestartRequiredForm) sender;
            sLogger.Debug($"RestartRequiredForm_FormClosed with result = {restartRequiredForm.DialogResult}");

            // Only OK attempts the restart, and if RestartComputer throws, the user is told to
            // restart by hand. Either way the result is InstallCompleted with exitNow true.
            if (restartRequiredForm.DialogResult == DialogResult.OK)
            {
                try
                {
                    UpdateManagerModel.RestartComputer();
                }
                catch (Exception)
                {
                    MessageBox.Show(Resources.TellUserManuallyRestartComputerText);
                }
            }

            Exit(UpdateDialogStatus.InstallCompleted, true);
        }

        /// <summary>
        /// Gets the update activities for deferred updates.
        /// </summary>
        /// <returns>List of deferred update activities.</returns>
        private ReadOnlyCollection<UpdateActivity> GetDeferredUpdateActivities()
        {
            sLogger.Debug($"Entered GetDeferredUpdateActivities with mDownloadDeferred = {mDownloadDeferred} and mDeclinedUpdates count = {mDeclinedUpdates.Count}");

            List<UpdateActivity> deferredUpdateActivities = new List<UpdateActivity>();

            // Each declined update becomes an install activity carrying the
            // DeclinedLicenseAgreement status and message.
            foreach (var update in mDeclinedUpdates.Values)
            {
                var updateActivity = new InstallUpdateActivity();
                updateActivity.SetResultCode(ActivityStatus.DeclinedLicenseAgreement);
                updateActivity.SetErrorMessage(Resources.DeclinedLicenseAgreementText);
                updateActivity.SetUpdatePackage(update);
                sLogger.Debug("Adding activity for deferred package: " + update.GetUniqueId());
                deferredUpdateActivities.Add(updateActivity);
            }

            sLogger.Debug($"deferredUpdateActivities count after mDeclinedUpdates processing = {deferredUpdateActivities.Count}");

            // When a download was deferred, each non-declined update not yet DownloadCompleted
            // adds a download activity with the no-internet message. For example, three updates
            // with one declined, one downloaded and one pending give two activities: one declined
            // and one download.
            if (mDownloadDeferred)
            {
                foreach (var update in mUpdatesToInstall)
                {
                    var uniqueId = update.GetUniqueId();

                    if (!mDeclinedUpdates.ContainsKey(uniqueId) && (update.DownloadPhase != DeliveryPackageDownloadPhase.DownloadCompleted))
                    {
                        var updateActivity = new DownloadUpdateActivity();
                        updateActivity.SetErrorMessage(Resources.DownloadRequiredNoInternetText);
                        updateActivity.SetUpdatePackage(update);
                        sLogger.Debug("Adding deferred activity for : " + uniqueId);
                        deferredUpdateActivities.Add(updateActivity);
                    }
                }
            }

            sLogger.Debug($"total deferredUpdateActivities count = {deferredUpdateActivities.Count}");

            return new ReadOnlyCollection<UpdateActivity>(deferredUpdateActivities);
        }

        /// <summary>
        /// Gets a value indicating whether critical updates are available or not.
        /// </summary>
        private bool CriticalUpdatesAvailable
        {
            get
            {
                // Checks the model's full available list, not mUpdatesToInstall, and ignores
                // CriticalUpdatesOnly; a new model is built and queried each time this property is
                // read.
                var updateManagerModel = new UpdateManagerModel(LocalDialogData.ApplicationId, LocalDialogData.ComponentIds, LocalDialogData.ExcludeApplication);
                var updates = updateManagerModel.GetAvailableUpdates();
                return updateManagerModel.IsAnyUpdateCritical(updates);
            }
        }

        /// <summary>
        /// Exits the process with an update dialog result.
        /// </summary>
        /// <param name="status">The status result.</param>
        /// <param name="exitNow">Whether to set the mandatory update preference and exit now.</param>
        private void Exit(UpdateDialogStatus status, bool exitNow)
        {
            // exitNow travels inside UpdateDialogResult, while the base Exit overload is always
            // called with DialogResult.OK, whatever the status.
            var result = new UpdateDialogResult(status, exitNow);

            try
            {
                // A failure to write the remote result is logged as a warning and swallowed, so
                // the workflow still closes.
                mRemoteDialogData.UpdateDialogResult = result;
            }
            catch (Exception e)
            {
                sLogger.Warning("Failed to set remote update dialog result.", e);
            }

            sLogger.Debug("Exiting workflow with result '" + result + "'");
            Exit(DialogResult.OK);
        }
    }
}
