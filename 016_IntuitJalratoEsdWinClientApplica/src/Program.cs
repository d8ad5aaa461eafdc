/*
 * Entry point for the out-of-process or in-process update UI. With the single argument "elevate",
 * it reports admin rights as the exit code. Otherwise args[0] names the dialog type, args[1] a
 * remoting URI, args[2] the process type and args[3] the application id. It reads the host's owner
 * window through a remoting proxy, retrying on failure, then shows the chosen dialog and writes
 * its result back through the proxy. Any failure is routed through HandleUnhandledException, which
 * logs an activity, tries to judge whether the host was killed, and either reports the problem or
 * lets the exception propagate.
 */
#region Imports

using System;
using System.Runtime.Remoting;
using System.Text;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Client.Common.Exceptions;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Core.Specific.Native;
using Intuit.Jalrato.Esd.Core.Specific.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
using Intuit.Jalrato.Esd.WinClient.Application.UX;
using System.ComponentModel;

#endregion

namespace Intuit.Jalrato.Esd.WinClient.Application.Update
{
    internal static class Program
    {
        private static readonly ClientLogger sLogger =
            ClientLogger.GetInstance(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Defaults to InProcess until args[2] is parsed. A failure before that takes the
        /// rethrow path in HandleUnhandledException.
        /// </summary>
        private static UXProcessType sProcessType = UXProcessType.InProcess;

        /// <summary>
        /// Set by OnUnhandledException while an update workflow is running, so Main can rethrow it
        /// after Application.Run returns, inside its own try/finally.
        /// </summary>
        private static Exception sUnhandledException;

        /// <summary>
        /// Only assigned for the Update dialog type; whether it is null decides which path
        /// OnUnhandledException takes.
        /// </summary>
        private static ApplicationContext sWorkflow;

        private static string sApplicationId;

        /// <summary>
        /// Stays null when the host passes a zero owner handle or the handle was never read;
        /// WasProcessKilled then returns null for remoting exceptions.
        /// </summary>
        private static IWin32Window sOwner;

        private static readonly int ERROR_INVALID_HANDLE = 6;


        [STAThread]
        internal static void Main(string[] args)
        {
            try
            {
                var argsString = new StringBuilder();
                foreach (var arg in args)
                    argsString.Append(" '" + arg + "'");
                sLogger.Debug("Update args =" + argsString);

                string remoteDialogDataUri;
                // Exit code is 1 when the current user runs as admin and 0 otherwise;
                // Environment.Exit does not return, so the dialog branch is never reached.
                if (args.Length == 1 && args[0] == "elevate")
                {
                    var result = WindowsUtilities.IsCurrentUserRunningAsAnAdmin() ? 1 : 0;
                    sLogger.Debug("Elevate check exiting with code " + result);
                    System.Environment.Exit(result);
                }
                else
                {
                    UXDialogType dialogType;
                    // A missing argument or an unknown enum name throws here or below. This is
                    // caught by the outer catch, and while sProcessType is still InProcess the
                    // exception is rethrown.
                    dialogType = (UXDialogType) Enum.Parse(typeof (UXDialogType), args[0]);


                    remoteDialogDataUri = args[1];
                    sProcessType = (UXProcessType) Enum.Parse(typeof (UXProcessType), args[2]);

                    sApplicationId = args[3];

                    // Handlers, visual styles and the cached id are only set up when running as a
                    // separate process. In-process failures go back to the caller instead.
                    if (sProcessType == UXProcessType.OutOfProcess)
                    {
                        System.Windows.Forms.Application.EnableVisualStyles();
                        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                        // Hook up exception handler 
                        System.Windows.Forms.Application.ThreadException += OnUnhandledException;
                        // CatchException sends UI-thread exceptions to OnUnhandledException
                        // instead of ending the process.
                        System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                        // Exceptions on other threads are logged and reported. Anything thrown
                        // while doing so is swallowed inside the handler.
                        AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                        {
                            try
                            {
                                sLogger.Error("An unhandled non-UI thread exception was caught.",
                                    (Exception) e.ExceptionObject);

                                LaunchProblemReporter((Exception) e.ExceptionObject);
                            }
                            catch
                            {
                            }
                        };

                        // Application_Idle removes itself, so the memory trim runs only on the
                        // first idle.
                        System.Windows.Forms.Application.Idle += Application_Idle;

                        RegistrationManager.CachedApplicationId = sApplicationId;
                    }

                    // Creates a proxy only; no remote call happens until a member is read. It is asked
                    // for as the dialog's own data type: Mono casts a proxy to no type below that.
                    var dataType = dialogType == UXDialogType.Setup ? typeof (UXSetupDialogData) : dialogType == UXDialogType.Update ? typeof (UXUpdateDialogData) : typeof (UXDialogData);
                    var remoteDialogData = (UXDialogData) Activator.GetObject(dataType, remoteDialogDataUri);

                    // Reading OwnerHandleInt64 is the first real remote call. On failure the loop
                    // waits 2 seconds and retries up to 3 times, for 4 attempts in total. The last
                    // failure is rethrown to the outer catch.
                    var tries = 0;
                    while (true)
                    {
                        try
                        {
                            if (remoteDialogData.OwnerHandleInt64 != 0)
                                sOwner = new Win32Window(new IntPtr(remoteDialogData.OwnerHandleInt64));
                            else
                                sLogger.Debug("remoteDialogData.OwnerHandleInt64 == 0");
                            break;
                        }
                        catch (Exception ex)
                        {
                            sLogger.Warning(ex);
                            if (tries < 3)
                            {
                                sLogger.Info("Pausing " + 2 +
                                             " seconds before retrying...");
                                System.Threading.Thread.Sleep(2*1000);
                                tries++;
                                continue;
                            }
                            throw;
                        }
                    }


                    try
                    {
                        // Every dialog type except Update is shown modally through
                        // SetUpAndShowDialog; Update runs its own workflow message loop.
                        switch (dialogType)
                        {
                            case UXDialogType.Setup:
                                SetUpAndShowDialog(new SetAutomaticUpdateSettingForm(), remoteDialogData);
                                break;

                            case UXDialogType.AskUserCheckForUpdates:
                                SetUpAndShowDialog(new AskUserCheckForUpdatesForm(), remoteDialogData);
                                break;

                            case UXDialogType.Update:
                                // The cast succeeds because the proxy was requested as
                                // UXUpdateDialogData for this dialog type.
                                sWorkflow = new UXUpdateWorkflow((UXUpdateDialogData) remoteDialogData);
                                System.Windows.Forms.Application.Run(sWorkflow);
                                // An exception stored by OnUnhandledException is rethrown here, so
                                // the finally block and the outer catch still run for it.
                                if (sUnhandledException != null)
                                {
                                    sLogger.Error("Throwing unhandled exception", sUnhandledException);
                                    throw sUnhandledException;
                                }
                                break;

                            case UXDialogType.RecentUpdateActivities:
                                SetUpAndShowDialog(new RecentUpdatesForm(false), remoteDialogData);
                                break;

                            case UXDialogType.ViewUpdateHistory:
                                SetUpAndShowDialog(new ViewUpdateHistoryForm(), remoteDialogData);
                                break;

                            case UXDialogType.RemindUserCheckForUpdates:
                                SetUpAndShowDialog(new RemindUserCheckForUpdatesForm(), remoteDialogData);
                                break;

                            default:
                                throw new System.NotSupportedException();
                        }
                    }
                    finally
                    {
                        // Runs after both normal completion and failure of the dialog.
                        BaseForm.CloseReentrantForms();
                    }
                }
            }
            catch (Exception ex)
            {
                // Show a problem reporter unless maybe the process was killed
                var exceptionHandled = HandleUnhandledException(ex);
                // True means the exception should propagate. False means it was already reported,
                // or the host appears killed, and Main returns normally.
                if (exceptionHandled)
                {
                    sLogger.Warning("Rethrowing exception");
                    throw;
                }
            }
        }

        private static void Application_Idle(object sender, EventArgs e)
        {
            // Unsubscribing first keeps the trim from running on every later idle.
            System.Windows.Forms.Application.Idle -= Application_Idle;
            OSUtilities.MinimizeMemoryFootprint();
        }

        /// <summary>
        /// Logs an activity first. In-process it always returns true. Out-of-process it returns
        /// false when the host looks killed or the problem reporter launched, and true when the
        /// reporter failed. A null "killed" answer counts as not killed, so the reporter is shown.
        /// </summary>
        private static bool HandleUnhandledException(Exception ex)
        {
            LogUnhandledException(ex);

            // true means to rethrow the exception
            var result = true;

            if (sProcessType == UXProcessType.InProcess)
            {
                sLogger.Error("An unexpected error occurred. Throwing...", ex);
                return result;
            }

            // See if we detect that the process was killed
            var wasProcessKilled = WasProcessKilled(ex);

            // If the process was killed, don't bother showing the problem reporter
            if (wasProcessKilled.HasValue && wasProcessKilled.Value)
            {
                sLogger.Warning("We got an exception, but it's probably because the user killed the process", ex);
                return false;
            }

            sLogger.Error("We got an exception..", ex);
            var launched = LaunchProblemReporter(ex);
            if (!launched)
            {
                sLogger.Error("Failed to LaunchProblemReporter");
                return result;
            }

            // LaunchProblemReporter may or may not have exited.
            // Don't throw to the top level handler
            return false;
        }

        /// <summary>
        /// Records a system activity only when WasProcessKilled returns an explicit false. A null
        /// or true result only writes a debug line. Any failure here is logged and swallowed, so
        /// handling continues.
        /// </summary>
        private static void LogUnhandledException(Exception unhandledEx)
        {
            // Log an activity for this error
            try
            {
                var pkgStorePath = ApplicationDescriptor.GetExistingPersistentStoreDirectory(sApplicationId);
                var deliveryPackageDataAccessor = new DeliveryPackageDataAccessor(pkgStorePath);

                var wasProcessKilled = WasProcessKilled(unhandledEx);
                if (wasProcessKilled.HasValue && !wasProcessKilled.Value)
                {
                    sLogger.Debug("Log an activity for this error");
                    var settings = new ApplicationSettings(sApplicationId);
                    deliveryPackageDataAccessor.LogSystemActivity(sApplicationId, DateTime.Now, DateTime.Now,
                        null, unhandledEx, unhandledEx.Message, unhandledEx.StackTrace,
                        settings.IsMetricsSender);
                }
                else
                {
                    sLogger.Debug("I think the user killed the process");
                }
            }
            catch (Exception exception2)
            {
                sLogger.Info("Exception thrown while trying to log a SystemActivity", exception2);
                sLogger.Info("Unable to log a SystemActivity for the unhandled exception: " + unhandledEx);
            }
        }

        /// <summary>
        /// Gives a three-valued answer. A Win32Exception is judged by its native error code. A
        /// RemotingException is judged by whether the owner window still exists, or null when there
        /// is no owner. Any other exception gives false.
        /// </summary>
        private static bool? WasProcessKilled(Exception ex)
        {
            var win32Exception = ex as Win32Exception;
            if (win32Exception != null)
            {
                sLogger.Debug("win32Exception.NativeErrorCode = " + win32Exception.NativeErrorCode);
                // 6 means invalid handle. Usually this indicates that the process was killed.
                // it means that the main process died.
                return win32Exception.NativeErrorCode == ERROR_INVALID_HANDLE;
            }

            var remotingException = ex as RemotingException;
            if (remotingException != null)
            {
                if (sOwner == null)
                {
                    sLogger.Warning("Got a remoting exception.. can't tell whether or not it was because the process was killed");
                    return null;
                }

                // Check to see if sOwner is still there
                var wasProcessKilled = !User32NativeMethods.IsWindow(sOwner.Handle);
                sLogger.Debug("WasProcessKilled = " + wasProcessKilled);
                return wasProcessKilled;
            }

            sLogger.Warning("As far as we know the process is there.");
            return false;
        }

        /// <summary>
        /// Builds a Reporter from the application's stored descriptor and reporter settings, sends
        /// it, then asks the application to exit. It returns true once sending was attempted,
        /// whatever the send result. Any exception along the way makes it return false.
        /// </summary>
        private static bool LaunchProblemReporter(Exception ex)
        {
            // Log if we couldn't launch the problem reporter for some reason
            sLogger.Error("An unexpected error occurred. Showing problem reporter...", ex);

            try
            {
                var appDescriptor = ApplicationDescriptor.FromDatabase(sApplicationId);
                var productDisplayName = appDescriptor.DisplayName;
                var reporterSettings = appDescriptor.ReporterSettings;
                string appIconLocation = null;
                if (appDescriptor.UXSettings != null)
                    appIconLocation = appDescriptor.UXSettings.AppIconLocation;

                // For example, an IOException with no ClientModuleException in its chain is
                // wrapped as a GeneralException with the same message and the original as its
                // inner exception.
                if (!ContainsClientModuleException(ex))
                    ex = new GeneralException(ex.Message, ex);

                var settingsDA = new SettingsDataAccessor();

                var reporter = new Reporter(null, ex, reporterSettings.ProblemReporterSettings.Destination,
                    reporterSettings.ProductName, reporterSettings.Version);
                reporter.AlternateDestination = reporterSettings.ProblemReporterSettings.AlternateDestination;
                reporter.AppIconLocation = appIconLocation;
                reporter.UserSolicited = false;
                reporter.ProductDisplayName = productDisplayName;
                reporter.MetricsSource = settingsDA.GetMetricsSource();
                bool sent;
                reporter.CheckForSolutionAndSend(out sent);
                // Closes the message loops; when called from within the Update workflow,
                // Application.Run in Main then returns.
                System.Windows.Forms.Application.Exit();
                return true;
            }
            catch (Exception e)
            {
                sLogger.Error("Unable to show problem reporter.", e);
                return false;
            }
        }


        /// <summary>
        /// Walks the InnerException chain recursively. A GeneralException wrapping a
        /// ClientModuleException returns true, while a chain with neither returns false.
        /// </summary>
        private static bool ContainsClientModuleException(Exception ex)
        {
            if (ex is ClientModuleException)
                return true;

            return ex.InnerException != null && ContainsClientModuleException(ex.InnerException);
        }


        private static void OnUnhandledException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            sLogger.Error("An unhandled exception was caught.", e.Exception);
            if (sWorkflow != null)
            {
                sLogger.Debug("sWorkflow != null");
                // Make sure 'finally' is executed... if we simply allow the exception to propagate,
                // the 'finally' block will never be executed because we are up the stack from when
                // the 'try' block started executing.
                sUnhandledException = e.Exception;
                sWorkflow.ExitThread();
            }
            else
            {
                // No workflow is running, so the exception is handled here. If it must propagate,
                // it is rethrown wrapped in a GeneralException.
                var handled = HandleUnhandledException(e.Exception);
                if (handled)
                    throw new GeneralException(e.Exception.Message, e.Exception);
            }
        }

        /// <summary>
        /// The using block disposes the form after it closes. The setup form's cast to
        /// UXSetupDialogData holds because Main chose the proxy type from the same dialog type.
        /// </summary>
        private static void SetUpAndShowDialog(BaseForm form, UXDialogData remoteDialogData)
        {
            using (form)
            {
                var form2 = form as SetAutomaticUpdateSettingForm;
                if (form2 != null)
                {
                    form2.SharedDownloadsSettingsHidden = ((UXSetupDialogData)remoteDialogData).SharedDownloadsSettingsHidden;
                    sLogger.Debug("SharedDownloadsSettingsHidden = " + form2.SharedDownloadsSettingsHidden);
                }

                form.ApplySkin(remoteDialogData);
                // The form is shown modally, owned by the host window when one was found.
                var dialogResult = (sOwner != null) ? form.ShowDialog(sOwner) : form.ShowDialog();
                // Writing the result is a remote call that returns the user's choice to the host
                // process.
                remoteDialogData.DialogResult = dialogResult;
                sLogger.Debug("DialogResult = " + dialogResult);
            }
        }
    }
}
