/*
 * Coordinates the life of one active tax return: creating, opening, saving, closing, deleting,
 * printing and exporting it. It does this by answering commands published on the use-case and
 * service mediators; the constructor subscribes the handlers and Dispose removes them. New and
 * open requests that arrive before the background runtime exists are parked in flags.
 * CreateRuntimeCompleted replays them once the queued CreateRuntime finishes. Open and save each
 * run a retry loop that may switch file format once, ask for credentials or retry a locked file,
 * and turn failures into alerts, problem reports and metrics events. The active project is held
 * both in ActiveTaxReturn and in the data model service's ActiveTaxReturnProject; handlers compare
 * the two to decide whether the return is dirty or already gone, and a replaced or closed project
 * is deleted through that service.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Printing;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Controls;

using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.UI.WinForm;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.SystemFix;

using Intuit.Dalvevik.Quaroria.Persistence;
using Intuit.Dalvevik.Quaroria.Common;

using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Properties;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Alert;

using Intuit.Dalvevik.Quaroria.Service.Fuego;
using Intuit.Dalvevik.Quaroria.Service.Fuego.Services;

using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

using Intuit.Dalvevik.Quaroria.Service.Filing;
using Intuit.Dalvevik.Quaroria.Service.IRSSchema;

using Intuit.Dalvevik.Quaroria.Service.Print;
using Intuit.Dalvevik.Quaroria.Service.Printer;
using Intuit.Dalvevik.Quaroria.Service.Printer.ViewModel;

using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.Bookmarks;

using Intuit.Dalvevik.Quaroria.Service.CloudStore;
using Intuit.Dalvevik.Quaroria.Service.Delivery;
using Intuit.Dalvevik.Quaroria.Service.Entitlement;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.EasyStep;

using Intuit.Dalvevik.Quaroria.Service.OII;

using Intuit.Dalvevik.Quaroria.Kernel.Config;

using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.Forms.Forms.WPF;

using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Quaroria.Service.Authentication.Authentication;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Service.RestService;
using Intuit.Dalvevik.Map.Config;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel.MAC;
using Intuit.Dalvevik.Quaroria.Service.Authentication.Authentication.WPF;
using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;
using Intuit.Dalvevik.Quaroria.Service.SecurityScan.Authorize;
using Intuit.Dalvevik.Quaroria.Service.SecurityScan.CodificationScanner;

namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn
{
    /// <summary>
    /// Implements IDisposable so its mediator subscriptions can be removed and its active project
    /// deleted; the finalizer runs the same Dispose(bool) path with false.
    /// </summary>
    public class TaxReturnUseCaseController : IDisposable
    {

        /// <summary>
        /// Configuration key read in SaveTaxReturnHandler; when its value is true, declining the
        /// password reminder dialog aborts the save, and when it is missing it counts as false.
        /// </summary>
        private const string ForcedToAddPassword = "ShouldForcePassword";

        

        /// <summary>
        /// Extension without a leading dot, used as DefaultExt for the open and save dialogs.
        /// IsValidFileExtension upper-cases it and requires it as a suffix, so both ".tax2018" and
        /// ".TAX2018" pass that check.
        /// </summary>
        internal const string DefaultExtension = "tax2018";

        /// <summary>
        /// Offered by InitializeSaveFileDialog only when the save format is TaxML.
        /// </summary>
        private const string DefaultTaxMlExtension = "taxml";

        /// <summary>
        /// Dialog filters use the WinForms pairs of description and pattern separated by bars; this
        /// one lists the return extension first and then all files, and is shared by the open
        /// dialog, the save dialog and ChooseSavedTaxFile.
        /// </summary>
        private const string SaveDialogFilter = "Tax Files (*.tax2018)|*.tax2018|All files (*.*)|*.*";

        private const string SaveTaxMLDialogFilter = "TaxML Files (*.taxml)|*.taxml|All files (*.*)|*.*";

        /// <summary>
        /// Appended after a dot to the diagnostic file names built in
        /// SaveSanitizedTaxReturnHandler.
        /// </summary>
        private const string DefaultSanitizedExtension = "diag2018";

        private const string SavePDFDialogFilter = "PDF Files (*.pdf)|*.pdf|All files(*.*)|*.*";

        /// <summary>
        /// This error message is used by ProblemReporter. So don't change it.
        /// </summary>
        private const string kLockedProductConfigurationFileMessage = "Oh dear. TurboTax cannot read important information from the perwin.ini file. Tell us what happened so we can help you resolve this.";

        /// <summary>
        /// This error message is used by ProblemReporter. So don't change it.
        /// </summary>
        private const string kLockedWntaConfigurationFileMessageForProblemReporter = "Oh dear. TurboTax cannot read important information from the wnta.config file. Tell us what happened so we can help you resolve this.";

        /// <summary>
        /// Alert text AnyLockedFileProblem shows when processes holding the Wnta configuration are
        /// found; the description of the locking process is appended after a blank line.
        /// </summary>
        private const string kLockedWntaConfigurationFileMessage = "Oops. TurboTax cannot continue because the wnta.config file is locked by another program.";

        /// <summary>
        /// Static, so every controller instance shares one queue for background startup work such
        /// as CreateRuntime.
        /// </summary>
        private static BackgroundWorkerQueue startupQueue = new BackgroundWorkerQueue();

        /// <summary>
        /// Created lazily by CloseTaxReturnHandler and reused on later closes; each tick stops it,
        /// so it fires once per close.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer garbageCollectorTimer;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler<TaxReturnCreatedEventArgs> TaxReturnCreated = (c, e) => { };
        public event EventHandler<TaxReturnSavedEventArgs> TaxReturnSaved = (c, e) => { };
        public event EventHandler<TaxReturnClosedEventArgs> TaxReturnClosed = (c, e) => { };
        public event EventHandler<EventArgs> TaxReturnDeleted = (c, e) => { };
        /// <summary>
        /// Open error codes, set as LegacyError by CreateAlertEventArgsForOpen.
        /// IsValidErrorCodeForAutoFailOver rejects the four codes after this one, so among the open
        /// codes only this generic one leads to a background problem report.
        /// </summary>
        private const int ErrorCodeForTaxContainerOpenException = 102345;
        private const int ErrorCodeForTaxContainerOpenInvalidFileExtensionException = 102346;
        private const int ErrorCodeForTaxContainerOpenInvalidXSDException = 102347;
        private const int ErrorCodeForTaxContainerFileNotFoundException = 102348;
        private const int ErrorCodeForTaxContainerOpenInvalidMACResourceFile = 102349;

        /// <summary>
        /// Save error codes from CreateAlertEventArgsForSave; of this group only this generic code,
        /// used for unmatched container errors, passes IsValidErrorCodeForAutoFailOver.
        /// </summary>
        private const int ErrorCodeForTaxContainerSaveException = 567809;
        private const int ErrorCodeForTaxContainerDirectoryNotFoundException = 567810; // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
        private const int ErrorCodeForTaxContainerSaveDiskNoSpaceException = 567811; // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
        private const int ErrorCodeForTaxContainerUnauthorizedException = 567812; // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
        private const int ErrorCodeForTaxContainerSaveGenericFileIOException = 567813; // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
        private const int ErrorCodeForTaxContainerSaveFileLockException = 567814; // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
        private const int ErrorCodeForTaxContainerSaveFileDiskCorruptException = 567815; // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over   


        /// <summary>
        /// Form, field and values DisableW2Widget uses: a field holding W2EnabledValue is
        /// overwritten with W2DisabledValue, and any other value is left alone.
        /// </summary>
        private const string W2WidgetFormName = "FAPPDATA";
        private const string W2WidgetFieldId = "hNewImpt";
        private const string W2EnabledValue = "1";
        private const string W2DisabledValue = "0";

        /// <summary>
        /// Divisor SetActiveTime uses to turn elapsed milliseconds into minutes; 60,000 ms is one
        /// minute.
        /// </summary>
        private const long MillisecondsInMinute = 60 * 1000;
        /// <summary>
        /// Form and field IDs for the timing values: SetActiveTime writes ACTTIME, SetPrepTime
        /// reads IPTIME as the start stamp and writes PREPTIME, and ResetActiveTimeAndPrepTime
        /// zeroes ACTTIME and PREPTIME.
        /// </summary>
        private const string FORMID_FEFHDSUM = "FEFHDSUM";
        private const string FIELDID_ACTIVE_TIME = "ACTTIME";
        private const string FIELDID_IP_TIME = "IPTIME";
        private const string FIELDID_PREP_TIME = "PREPTIME";
        /// <summary>
        /// Metrics event name and property keys used by SendMetricsForPasswordUpgarde, both after
        /// the security upgrade dialog in OpenTaxReturn and from OnRemovePasswordPressed; the event
        /// name is sent with its spelling as it stands.
        /// </summary>
        private const string TRINITY_EVENT_SHA256_UPGRADE = "SHA256Upgarde";
        private const string TRINITY_EVENT_SHA256_UPGRADE_PASSWORDUPDATED = "PasswordUpdated";
        private const string TRINITY_EVENT_SHA256_UPGRADE_PASSWORDREMOVED = "PasswordRemoved";

        /// <summary>
        /// NewTaxReturn and OpenTaxReturn invoke this only when it is not null; the constructor
        /// points it at InitializeFuegoServices, and because it is internal, other code in the
        /// assembly can replace or clear it.
        /// </summary>
        internal Action IntializeFuegoServiceDelegate;

        /// <summary>
        /// Holds the last alert captured by BackGroundShowAlertHandler while the runtime is built
        /// in the background; CreateRuntimeCompleted publishes it and then clears it.
        /// </summary>
        private AlertEventArgs myBackGroundAlertEventArgs;

        /// <summary>
        /// The Service that we use.
        /// </summary>
        private ITaxDataModelService myTaxService;

        /// <summary>
        /// Container-format persistence, used to open and save when the latest format is
        /// TaxContainer, and for the password reminder and password update.
        /// </summary>
        internal ITaxContainerPersistenceService taxContainerPersistenceService;

        /// <summary>
        /// We are currently in the process of closing the tax return.
        /// </summary>
        private Boolean myClosing = false;
        
        /// <summary>
        /// Error message displayed for known exceptions
        /// </summary>
        private const string kFileOpenCalcErrorMessage = "We still need to fix a problem we ran into with this return. Rest easy, we’re on it. Be sure to tell us you got this error and install any updates for TurboTax.";


        /// <summary>
        /// TaxReturn created by <see cref="OpenTaxReturn"/> or <see cref="NewTaxReturn"/> operations.
        /// </summary>
        private TaxReturnProject myActiveTaxReturn;

        /// <summary>
        /// Set by NewTaxReturnHandler or OpenTaxReturnHandler when a request arrives before the
        /// runtime exists. CreateRuntimeCompleted clears the flag and replays the request with
        /// startOrOpenEventArgs; if both flags are set, that call replays only the new-return
        /// request.
        /// </summary>
        private bool startNewReturn = false;
        private bool openReturn = false;

        /// <summary>
        /// Arguments of the parked request; a later parked request overwrites them, so only the
        /// last arguments are replayed.
        /// </summary>
        private EventArgs startOrOpenEventArgs = null;


        //The actual value that the file opened in below
        private static String myBaseDir;
        /// <summary>
        /// Set by OnRemovePasswordPressed during the forced ModifyCredentials call; OpenTaxReturn
        /// reads it to choose which upgrade metrics to send and then resets it.
        /// </summary>
        private bool isPasswordRemoved = false;

        /// <summary>
        /// Set at the end of Dispose(bool), so a second call skips unsubscribing and project
        /// deletion.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// This temp file path is used to read the file handle and release for MsXml COM object
        /// when legacy tax file is opened
        /// This is a temp hack until we can fix the XSD schema for legacy file format
        /// </summary>
        private String tempFilePathUsedForReleaseBinaryFileHandle = String.Empty;

        /// <summary>
        /// Initializes the use case controller. Setting up mediator subscriptions. There
        /// should only be one controller instance per application domain.
        /// </summary>
        public TaxReturnUseCaseController()
        {
            // At this point everything is the system language. We need to make sure the prompts returned
            // by the UserPrompts class are all in the culture they expect, which is the thread language culture
            UserPrompts.Culture = Thread.CurrentThread.CurrentCulture;

            // Two of these commands are subscribed by literal strings instead of UseCaseCommands
            // members; publishers elsewhere in this class, such as CloseCurrentTaxReturnHandler
            // and OkToExitApplication, use the same strings to reach RequestExit and
            // TaxReturnClosed.
            UseCaseMeditor.CommandMediator.Subscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.RequestExit", OkToExitApplication);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.NewTaxReturn, NewTaxReturnHandler);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.OpenTaxReturn, OpenTaxReturnHandler);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.DeleteTaxReturn, DeleteTaxReturnHandler);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.SaveTaxReturn, SaveTaxReturnHandler);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.TaxReturnClosing, TaxReturnClosingHandler);
            UseCaseMeditor.CommandMediator.Subscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.TaxReturnClosed", CloseTaxReturnHandler);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.PrintTaxReturn, PrintTaxReturnHandler);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.SaveTaxReturnPDF, SaveTaxReturnPDFHandler);
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.SaveSanitizedTaxReturn,SaveSanitizedTaxReturnHandler);

            // Add support for opening tax return document from Service (2012 Extensions)
            Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.CommandMediator.Subscribe(ServiceCommands.OpenTaxReturnDocument, OpenTaxReturnDocumentHandler);
            // Service-mediator commands let code outside the use-case layer close or save the
            // current return through the same handlers the use-case commands reach.
            Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.CommandMediator.Subscribe(ServiceCommands.CloseCurrentTaxReturn, CloseCurrentTaxReturnHandler);
            Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.CommandMediator.Subscribe(ServiceCommands.SaveCurrentTaxReturn, SaveTaxReturnServiceCommandHandler);

            // Captured once here; myTaxService is the service whose ActiveTaxReturnProject is
            // compared with ActiveTaxReturn throughout this class.
            myTaxService = TaxDataModelService.Instance;
            taxContainerPersistenceService = TaxContainerPersistenceService.Instance;

            // Wraps InitializeFuegoServices so new and open can call it through the replaceable
            // delegate.
            this.IntializeFuegoServiceDelegate = new Action(InitializeFuegoServices);

            // If problem reporter service has not been instantiated before creating TaxReturnUseCaseController instance, register default problem reporter.
            if (Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IProblemReporterService>() == null)
            {
                // Registers the singleton only when TryResolve found nothing and the instance is
                // not null, so an existing registration is kept.
                IProblemReporterService prs = ProblemReporterService.Instance;
                if (prs != null)
                {
                    Intuit.Dalvevik.Map.Factory.Ioc.Register<IProblemReporterService>(prs);
                }
            }
            myBackGroundAlertEventArgs = null;
        }

        /// <summary>
        /// Alert handler used while the runtime is created in the background. It stores the prompt,
        /// buttons, icon, caption and legacy code instead of showing them, overwriting any earlier
        /// alert, and answers OK so the caller continues as if the user had acknowledged it.
        /// </summary>
        private DialogResult BackGroundShowAlertHandler(string caption, string prompt, MessageBoxButtons buttons, MessageBoxIcon icon, int legacyError)
        {
            AlertEventArgs eventArgs = new AlertEventArgs(prompt, buttons, icon);

            eventArgs.Caption = caption;
            eventArgs.LegacyError = legacyError;

            myBackGroundAlertEventArgs = eventArgs;

            return DialogResult.OK;
        }

        /// <summary>
        /// Replaced by NewTaxReturn, OpenTaxReturn and the save paths, which store the project
        /// returned by persistence; closing sets it to null.
        /// </summary>
        public TaxReturnProject ActiveTaxReturn
        {
            get
            {
                return myActiveTaxReturn;
            }
            internal set
            {
                myActiveTaxReturn = value;
            }
        }

        /// <summary>
        /// Builds the runtime at most once. If none exists, alerts are redirected to
        /// BackGroundShowAlertHandler before CreateRuntime is queued, and CreateRuntimeCompleted
        /// later restores the default alert handler.
        /// </summary>
        public void StartRuntimeCreation()
        {
            ITaxDataModelService tdmService = TaxDataModelService.Instance;

            if (tdmService.ActiveRuntime == null)
            {
                IAlertService alertService = Intuit.Dalvevik.Map.Factory.Ioc.Resolve<IAlertService>();
                // Registered before queueing, so any alert raised during creation is captured
                // rather than shown.
                alertService.RegisterAlertHandler(BackGroundShowAlertHandler);

                // The queue calls CreateRuntime with "runtime" and passes its result or exception
                // to CreateRuntimeCompleted.
                startupQueue.QueueWorkerItem<string, bool>(CreateRuntime, "runtime", CreateRuntimeCompleted);
            }
        }

        /// <summary>
        /// True only when the data model service still holds this same project and it is marked
        /// dirty; no active return, a null service project or a different project all count as
        /// clean.
        /// </summary>
        public bool IsTaxReturnDirty()
        {
            if (ActiveTaxReturn != null)
            {
                TaxReturnProject currentActiveTaxReturnProject = myTaxService.ActiveTaxReturnProject;
                if (currentActiveTaxReturnProject != null && currentActiveTaxReturnProject.Equals(ActiveTaxReturn) && currentActiveTaxReturnProject.Dirty)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Work item for startupQueue; the string argument is not read. Creates the runtime only if
        /// none exists, so a repeated call returns true without rebuilding.
        /// </summary>
        public bool CreateRuntime(string type)
        {
            Intuit.Dalvevik.Quaroria.Service.TaxDataModel.ITaxDataModelService tdmService = TaxDataModelService.Instance;

            if (tdmService.ActiveRuntime == null)
            {
                // The new runtime becomes the service's ActiveRuntime, which
                // CreateTaxReturnProjectContext uses in NewTaxReturn and OpenTaxReturn.
                tdmService.ActiveRuntime = tdmService.CreateRuntime(
                    new CreateRuntimeContext(true));
            }

            return true;
        }

        /// <summary>
        /// Completion callback for the queued CreateRuntime; the result flag is not read, only the
        /// exception.
        /// </summary>
        private void CreateRuntimeCompleted(bool result, Exception ex)
        {
            try
            {
                // Publishes the alert captured during background creation; the finally block then
                // clears it and restores the default alert handler, even if publishing throws.
                if (myBackGroundAlertEventArgs != null)
                {
                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, myBackGroundAlertEventArgs);
                }
            }
            finally
            {
                myBackGroundAlertEventArgs = null;

                IAlertService alertService = Intuit.Dalvevik.Map.Factory.Ioc.Resolve<IAlertService>();
                alertService.SetDefaultAlertHandler();
            }

            // On failure, ApplicationException and ServiceOperationException go to
            // ShutdownAppGracefully, which rethrows them later on the dispatcher; any other
            // exception is logged and rethrown here, and no parked request is replayed.
            if (ex != null)
            {
                // Closes the progress a parked new or open request may have shown, before any
                // shutdown or rethrow.
                CloseProgress();

                // process exception if first arg is not true and return
                // otherwise continue below to set UI based on state of compreset and fix buttons.
                // if false we shutdown on unhandled exceptions
                if (ex is ApplicationException)
                {
                    ShutdownAppGracefully(ex);
                    return;
                }

                if (ex is Intuit.Dalvevik.Quaroria.Service.ServiceOperationException)
                {
                    Intuit.Dalvevik.Quaroria.Service.ServiceOperationException serviceOpEx = ex as Intuit.Dalvevik.Quaroria.Service.ServiceOperationException;
                    if (serviceOpEx != null)
                    {
                        Logger.Instance().Error(serviceOpEx);
                    }
                    ShutdownAppGracefully(serviceOpEx);
                    return;
                }

                Logger.Instance().Error("Create runtime - unexpected error");
                Logger.Instance().Error(ex);
                throw ex;
            }

            // Replays a request parked while the runtime did not exist, with its original
            // arguments; a new-return request is handled before an open request.
            if (startNewReturn)
            {
                startNewReturn = false;
                if (startOrOpenEventArgs != null)
                {
                    NewTaxReturn(startOrOpenEventArgs);
                }
            }
            else if (openReturn)
            {
                openReturn = false;
                if (startOrOpenEventArgs != null)
                {
                    OpenTaxReturn(startOrOpenEventArgs);
                }
            }
        }

 

        /// <summary>
        /// When the runtime is not ready, shows progress, parks the request and returns null, and
        /// CreateRuntimeCompleted calls NewTaxReturn later. Otherwise NewTaxReturn runs at once and
        /// its result is returned.
        /// </summary>
        private object NewTaxReturnHandler(object sender, EventArgs ea)
        {
            // The matching Stop is only on the success path of NewTaxReturn.
            PerformanceTracking.Start("Start New Tax Return");
            if (TaxDataModelService.Instance.ActiveRuntime == null)
            {
                // This progress stays up until the replayed NewTaxReturn closes it.
                ShowProgress(UserPrompts.ProgressNewTaxReturn);
                startOrOpenEventArgs = ea;
                startNewReturn = true;
                return null;
            }
            else
            {
                return NewTaxReturn(ea);
            }
        }

        /// <summary>
        /// Manual progress stays visible until CloseProgress publishes a progress event marked
        /// Complete, so each exit path must close it.
        /// </summary>
        private void ShowProgress(string prompt)
        {
            ProgressEventArgs progress = new ProgressEventArgs("taxreturn", prompt, true);
            progress.Manual = true;
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.Progress, this, progress);
        }

        private void CloseProgress()
        {
            ProgressEventArgs progress = new ProgressEventArgs();
            progress.Complete = true;
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.Progress, this, progress);
        }

        /// <summary>
        /// Shows the attachments view through the dialog prompt command; its SwitchToInterviewMode
        /// event is forwarded as a SwitchActiveMode command for Interview mode.
        /// </summary>
        public void ShowAttachmentsView()
        {
            AttachmentsView view = new AttachmentsView();
            view.ViewModel.SwitchToInterviewMode += new System.EventHandler(AttachmentsViewModel_SwitchToInterviewMode);
            var dialogProxy = new Map.UI.Wpf.WpfDialogPromptProxy(view);
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, dialogProxy, new EventArgs());
        }

        private void AttachmentsViewModel_SwitchToInterviewMode(object sender, EventArgs e)
        {
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SwitchActiveMode, sender, new SwitchActiveModeEventArgs(SwitchActiveModeEventArgs.Mode.Interview));
        }

        /// <summary>
        /// Asks the PDF attachments service only when a project is active; returns false if either
        /// service is not registered.
        /// </summary>
        public bool IsAnyAttachmentAttached()
        {
            ITaxDataModelService TdmService = Intuit.Dalvevik.Map.Factory.Ioc.Resolve<ITaxDataModelService>();
            if(TdmService != null && TdmService.ActiveTaxReturnProject != null)
            {
                IPDFAttachments pdfAttachmentsService = Intuit.Dalvevik.Map.Factory.Ioc.Resolve<IPDFAttachments>();
                if(pdfAttachmentsService != null)
                {
                    return pdfAttachmentsService.HasAttachment();
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters here. The forms paths and registration are checked first, then the current
        /// return is offered for saving, then a group template is chosen, and only then is the
        /// project created and registered with the service. Returns null when shutdown was
        /// requested, false when stopped or failed, and true on success.
        /// </summary>
        private object NewTaxReturn(EventArgs ea)
        {
            // A locked or incomplete product configuration ends the application through
            // ShutdownAppGracefully instead of creating a return.
            if (!IsFormsRelatedPathsValid())
            {
                CloseProgress();
                ShutdownAppGracefully(new ApplicationException("Invalid Form Related Paths for NewTaxReturnHandler", 
                    new ApplicationException("Invalid Form Related Paths for NewTaxReturnHandler")));
                return null;
            }

            // While registration is required, new returns are refused with a stop alert and false.
            if (Intuit.Dalvevik.Quaroria.Service.Registration.RegistrationService.Instance.RegistrationRequired)
            {
                CloseProgress();
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, new AlertEventArgs(Resources.RegistrationForced, MessageBoxButtons.OK, MessageBoxIcon.Stop));
                return false;
            }

            // If the user cancels the save prompt, or the prompt path returns false, nothing
            // changes and the current return stays open.
            if (this.ActiveTaxReturn != null && !PromptAndSaveTaxReturn())
            {
                return false;
            }

            NewTaxReturnEventArgs newTaxReturnEventArgs = ea as NewTaxReturnEventArgs;
            TaxReturnProject oldTaxReturn = this.ActiveTaxReturn;

            // Template selection runs only for NewTaxReturnEventArgs without a template. Other
            // argument types create a project with no GroupTemplateId and raise no
            // TaxReturnCreated event.
            if (newTaxReturnEventArgs != null && string.IsNullOrEmpty(newTaxReturnEventArgs.TaxReturnTemplate))
            {
                TaxReturnPresenter tp = new TaxReturnPresenter();
                tp.AddGroupTemplateFilter(new AgencyScopeGroupTemplateFilter(GroupTemplate.AgencyScopeType.Federal));
                // Templates are filtered to federal scope and then to the configured
                // FilterGroupTemplate value.
                string groupTemplateFilter = Intuit.Dalvevik.Map.ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration).GetString("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.FilterGroupTemplate", String.Empty);
                tp.AddGroupTemplateFilter(new SpecificGroupTemplateFilter(groupTemplateFilter));

                IList<GroupTemplate> templates = tp.GroupTemplates;
                // With several templates, a selection dialog is shown and its choice is used only
                // if the view model reports a valid selection. With no templates, or after a
                // cancelled dialog, the template stays empty and the method returns false below.
                if (templates.Count == 1)
                {
                    // only 1 template available automatically use it
                    newTaxReturnEventArgs.TaxReturnTemplate = templates[0].Id;
                }
                else if (templates.Count > 1)
                {
                    // multiple tax return templates
                    Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxDataModel.SelectGroupTemplateDialog dialog = new Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxDataModel.SelectGroupTemplateDialog(tp);
                    var dialogProxy = new Map.UI.Wpf.WpfDialogPromptProxy(dialog);
                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, dialogProxy, new EventArgs());
                    if (dialog.ViewModel != null && dialog.ViewModel.hasValidSelectedGroupTemplate)
                    {
                        newTaxReturnEventArgs.TaxReturnTemplate = dialog.ViewModel.SelectedGroupTemplateId;
                    }
                }

                // tp.GroupTemplates will always contain tax return templates at this point, if no tax return
                // template was selected just return
                if (string.IsNullOrEmpty(newTaxReturnEventArgs.TaxReturnTemplate))
                {
                    CloseProgress();
                    return false;
                }
            }

            try
            {
                ShowProgress(UserPrompts.ProgressNewTaxReturn);

                // An empty FilterGroupTemplate together with a process locking the Wnta
                // configuration is reported and ends the application.
                if (AnyLockedFileProblem(ConfigConst.WntaConfiguration))
                {
                    CloseProgress();
                    ShutdownAppGracefully(new ApplicationException("Locked WntaConfiguration", new ApplicationException("Locked WntaConfiguration")));
                    return false;
                }

                // The project is built on the runtime, which must exist at this point; the handler
                // ensures that by parking requests until CreateRuntimeCompleted.
                CreateTaxReturnProjectContext context = new CreateTaxReturnProjectContext(myTaxService.ActiveRuntime);
                if (newTaxReturnEventArgs != null)
                {
                    context.GroupTemplateId = newTaxReturnEventArgs.TaxReturnTemplate;
                }

                this.ActiveTaxReturn = myTaxService.CreateTaxReturnProject(context);
                // Keeping the service's ActiveTaxReturnProject equal to ActiveTaxReturn is what
                // IsTaxReturnDirty, PromptAndSaveTaxReturn_Normal and PromptEFNotFinished test.
                myTaxService.ActiveTaxReturnProject = this.ActiveTaxReturn;

                // Switches the password header text to the save-password text for the new return.
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.PasswordChanged, this, new PasswordChangeArgs() { PasswordText = PasswordHeaderTextEnum.SavePasswordHeaderText });


                // Falls back to the singleton when no entitlement service is registered.
                IEntitlementService entitlementService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IEntitlementService>();
                if (entitlementService == null)
                {
                    entitlementService = EntitlementService.Instance;
                }
                entitlementService.TaxReturnProjectCreated();

                
                // Called with the default false, so the TaxML exemption in
                // ClearAuthorizationTokens does not apply to new returns.
                this.ClearAuthorizationTokens();

                // Per-return services are reset in turn, and each optional one is skipped if it is
                // not registered.
                if (this.taxContainerPersistenceService != null)
                {
                    this.taxContainerPersistenceService.InitializeTaxContainerPersistence();
                }
                Intuit.Dalvevik.Quaroria.Service.Import.IImportService importService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<Intuit.Dalvevik.Quaroria.Service.Import.IImportService>();
                if (importService != null)
                {
                    importService.InitializeImport(false);
                }
                IBookmarks bookmarksService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IBookmarks>();
                if(bookmarksService != null)
                {
                    bookmarksService.Initialize();
                }
                IPersistentStore persistentStore = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IPersistentStore>();
                if (persistentStore != null)
                {
                    persistentStore.LoadPersistence();
                }

                if (this.IntializeFuegoServiceDelegate != null)
                {
                    this.IntializeFuegoServiceDelegate();
                }

                // TaxReturnCreated listeners receive the old project while it still exists; it is
                // deleted only afterwards.
                if (newTaxReturnEventArgs != null)
                {
                    TaxReturnCreatedEventArgs created = new TaxReturnCreatedEventArgs(this.ActiveTaxReturn, DisplayTaxReturnMode.Interview, oldTaxReturn, newTaxReturnEventArgs.Mode, context.GroupTemplateId, newTaxReturnEventArgs.TransferFilename);
                    this.TaxReturnCreated(this, created);
                    UseCaseMeditor.EventMediator.Publish(UseCaseEvents.TaxReturnProjectCreated, this, created);
                }

                // The replaced project is deleted through the service once the new one is active.
                if (oldTaxReturn != null)
                {
                    TaxReturnProjectContext deleteContext = new TaxReturnProjectContext(oldTaxReturn);
                    myTaxService.DeleteTaxReturnProject(deleteContext);
                }

                // Initializes a registered print manager, or registers one if none exists.
                IPrintManager printMgr = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IPrintManager>();
                if (printMgr != null)
                {
                    printMgr.Initialize();
                }
                else
                {
                    // if no registered Instance create new instance and 
                    PrintManager.RegisterInstance();
                }

                // Sets the OII flags and resets the feedback preference for the new return.
                OIIHandler.SetLoginAndOIIExperimentFlag();
                OIIHandler.ResetFeedbackPreference();

                CloseProgress();

                PerformanceTracking.Stop("Start New Tax Return");
                return true;
            }
            catch (ServiceOperationException serviceOpEx)
            {
                CloseProgress();

                Logger.Instance().Error(serviceOpEx);
                StringBuilder finalPrompt = new StringBuilder();
                // Only an invalid template and an unknown cause produce an alert; other codes are
                // only logged. Either way control falls through to the final CloseProgress and
                // false. Exceptions of other types are not caught here.
                switch ((ExceptonCodes)serviceOpEx.Code)
                {
                    case ExceptonCodes.InvalidGroupTemplateId:
                        finalPrompt.AppendFormat(UserPrompts.InvalidGroupTemplate, newTaxReturnEventArgs.TaxReturnTemplate);
                        UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this,
                            new AlertEventArgs(finalPrompt.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning));
                        break;
                    case ExceptonCodes.Unknown:
                        UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, new AlertEventArgs(UserPrompts.FailCreateReturnUnknownReason, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                        break;
                }
            }
            CloseProgress();
            return false;
        }

        /// <summary>
        /// The getter uses myBaseDir, or the macro-expanded default from UserPrompts when myBaseDir
        /// is empty, and creates the folder if it is missing. If the check or the creation throws,
        /// it returns the user's Personal folder and leaves myBaseDir unchanged.
        /// </summary>
        internal static string DefaultDirectory
        {
            get
            {
                string defaultDirectory = String.IsNullOrEmpty(myBaseDir) ? FolderMapperStrategy.ReplaceMacroFolder(UserPrompts.DefaultDirectory) : myBaseDir;
                try
                {
                    if (!Directory.Exists(defaultDirectory))
                    {
                        Directory.CreateDirectory(defaultDirectory);                        
                    }
                }
                catch (NotSupportedException ex) // from Directory.Exists
                {
                    Logger.Instance().Error(ex);
                    defaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                catch (IOException ex) // from Directory.CreateDirectory
                {
                    Logger.Instance().Error(ex);
                    defaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                catch (UnauthorizedAccessException ex) // from Directory.CreateDirectory
                {
                    Logger.Instance().Error(ex);
                    defaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                return defaultDirectory;
            }
            // The setter accepts a folder or a file path. An empty value resets it, an existing
            // folder is kept as given, and an existing file yields its folder, so
            // C:\Returns\a.tax2018 stores C:\Returns. A path that exists as neither leaves the
            // value unchanged.
            set
            {
                try
                {
                    // set default if string empty
                    if (String.IsNullOrEmpty(value))
                    {
                        // An empty value clears myBaseDir, so the getter falls back to the default
                        // folder.
                        myBaseDir = value;
                    }
                    // set path if current path changes and the path exists
                    else if (Directory.Exists(value))
                    {
                        myBaseDir = value;
                    }
                    // set folder if file opened is in different folder than the new path
                    else if (File.Exists(value))
                    {
                        string folder = Path.GetDirectoryName(value);
                        if (Directory.Exists(folder))
                        {
                            myBaseDir = folder;
                        }
                    }
                }
                catch (ArgumentException ex) // from Path.GetDirectoryName
                {
                    // A path the framework rejects is logged and the previous directory is kept.
                    Logger.Instance().Error("Can't set default save directory to match where file was opened");
                    Logger.Instance().Error(ex);
                }
                catch (PathTooLongException ex) // from Path.GetDirectoryName
                {
                    Logger.Instance().Error("Can't set default save directory to match where file was opened");
                    Logger.Instance().Error(ex);
                }
            }
        }

        /// <summary>
        /// Opens an existing tax return.
        /// </summary>
        /// <param name="sender">always <see cref="MainMenuView"/></param>
        /// <param name="ea"><see cref="OpenTaxReturnEventArgs"/></param>
        /// <returns>true if operation is successful, otherwise false.</returns>
        private object OpenTaxReturnHandler(object sender, EventArgs ea)
        {
            // Same parking as NewTaxReturnHandler: without a runtime it returns null, and
            // CreateRuntimeCompleted calls OpenTaxReturn later.
            if (TaxDataModelService.Instance.ActiveRuntime == null)
            {
                ShowProgress(UserPrompts.ProgressOpenTaxReturn);
                startOrOpenEventArgs = ea;
                openReturn = true;
                return null;
            }
            else
            {
                return OpenTaxReturn(ea);
            }
        }

        /// <summary>
        /// Stored in the Wnta preferences and true when the key is missing; the setter writes the
        /// value and stores the configuration at once.
        /// </summary>
        public bool IsIdentifyCustomerTypePending
        {
            get
            {
                return Intuit.Dalvevik.Map.ConfigManager.GetConfiguration(ConfigConst.WntaPreferences).GetBoolean("TurboTax.App.IdentifyCustomerTypeActionPending", true);
            }
            set
            {
                IBaseConfiguration config = Intuit.Dalvevik.Map.ConfigManager.GetConfiguration(ConfigConst.WntaPreferences);
                config.SetBoolean("TurboTax.App.IdentifyCustomerTypeActionPending", value);
                ConfigManager.Instance.StoreConfiguration(ConfigConst.WntaPreferences, config);
            }
        }

        /// <summary>
        /// Sends the customer type metric at most once. The pending flag is cleared only after
        /// sending, so if the metrics service is missing or disabled the method returns early and
        /// tries again on the next open.
        /// </summary>
        public void SendCustomerTypeMetrics()
        {
            if (this.IsIdentifyCustomerTypePending)
            {
                Logger.Instance().Info("TaxReturnUseCaseController.SendCustomerTypeMetrics.Start");

                Intuit.Dalvevik.Quaroria.Service.Reporter.IMetricsEventService metricsEventService = Intuit.Dalvevik.Quaroria.Service.Reporter.MetricsEventService.Instance;
                if (metricsEventService == null || !metricsEventService.EnableService)
                {
                    return;
                }
                Intuit.Dalvevik.Quaroria.Service.Reporter.MetricsEventContext metricsEventContext = new MetricsEventContext("DiscoverCustomerType");
                // Customer types other than these three still send the event, without a
                // CustomerType detail.
                switch (ApplicationUtils.IdentifyCustomerType())
                {
                    case CustomerType.NewCustomer:
                        metricsEventContext.EventDetails["CustomerType"] = "New";
                        break;
                    case CustomerType.ReturningCustomer:
                        metricsEventContext.EventDetails["CustomerType"] = "Returning";
                        break;
                    case CustomerType.SkipCustomer:
                        metricsEventContext.EventDetails["CustomerType"] = "Skip";
                        break;
                }
                metricsEventService.SendMetricsEvent(metricsEventContext);

                // Cleared only after the event was sent.
                this.IsIdentifyCustomerTypePending = false;

                Logger.Instance().Info("TaxReturnUseCaseController.SendCustomerTypeMetrics.End");
            }
        }

        /// <summary>
        /// Before its loop this validates paths and registration, offers to save the current
        /// return, clears tokens and asks for a file name if none was given. The loop retries after
        /// credentials are supplied or after one format switch. Returns true on success, false when
        /// cancelled or failed, and null when shutdown was requested; the security upgrade branch
        /// can also close the new return and return false.
        /// </summary>
        private object OpenTaxReturn(EventArgs ea)
        {
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.OpenTaxReturn.Start");
            SendCustomerTypeMetrics();
            // Checked after the customer type metric has been sent.
            if (!IsFormsRelatedPathsValid())
            {
                CloseProgress();
                ShutdownAppGracefully(new ApplicationException("Invalid Form Related Paths for OpenTaxHandler"));
                return null;
            }

            if (Intuit.Dalvevik.Quaroria.Service.Registration.RegistrationService.Instance.RegistrationRequired)
            {
                CloseProgress();
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, new AlertEventArgs(Resources.RegistrationForced, MessageBoxButtons.OK, MessageBoxIcon.Stop));
                return false;
            }

            OpenTaxReturnEventArgs args = ea as OpenTaxReturnEventArgs;

            // Cancelling the save prompt keeps the current return open.
            if (this.ActiveTaxReturn != null && !PromptAndSaveTaxReturn())
            {
                return false;
            }

            // Tokens are cleared before the old return is replaced; TaxML opens keep them.
            ClearAuthorizationTokens(args.IsTaxMLReturn);

            TaxReturnProject oldTaxReturn = this.ActiveTaxReturn;

            // The starting format comes from the return service; the loop may change it once.
            TaxFileFormat sourceTaxFileFormat = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxReturnService>().GetLatestTaxFileFormat();
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.OpenTaxReturn --> TaxFileFormat: " + sourceTaxFileFormat.ToString());

            // The file dialog is shown only when the arguments carry no file name, recovery
            // context or TaxML data; cancelling or closing it returns false, with progress already
            // closed.
            if (args != null && String.IsNullOrEmpty(args.FileName) && args.RecoverContext == null && args.TaxMLData == null)
            {
                CloseProgress();

                // The dialog starts in DefaultDirectory and filters on the return extension.
                OpenFileDialog open = new OpenFileDialog();
                open.InitialDirectory = DefaultDirectory;
                open.DefaultExt = DefaultExtension;
                open.Filter = SaveDialogFilter;
                open.Title = UserPrompts.OpenDialogTitle;
                open.SupportMultiDottedExtensions = true;
                open.ValidateNames = true;

                var dialogProxy = new Map.UI.WinForm.CommonDialogPromptProxy(open);
                Object result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, dialogProxy, new EventArgs());
                if (result != null && (DialogResult)result == DialogResult.OK)
                {
                    args.FileName = open.FileName;
                }
                else
                {
                    // from Cancel button or X button in the Title Bar.
                    return false;
                }
            }

            PerformanceTracking.Start("Load Existing Tax Return");
            CreateTaxReturnProjectContext context = null;
            if (args != null)
            {
                // Converted to its long form before it becomes the context's PersistenceName and
                // is logged.
                args.FileName = PathFinder.GetLongFileNameFromShort(args.FileName);

                context = new CreateTaxReturnProjectContext(myTaxService.ActiveRuntime)
                {
                    PersistenceName = args.FileName,
                    RecoverContext = args.RecoverContext,
                    IsTaxMLFile = args.IsTaxMLReturn,
                    TaxMLData = args.TaxMLData
                };
            }
            // Shared by the XmlValidity and InvalidFormat retries, so at most one format switch
            // happens per open; a second matching failure shows an alert instead of retrying.
            bool isRetryInBinary = false;

            // Each pass rebuilds the project from context, so credentials added after an
            // authentication failure are used on the next pass.
            while (true)
            {
                try
                {
                    Logger.Instance().Info(string.Format("FileIO.TaxReturnUseCaseController.OpenTaxReturn Attempted to open {0} in FileFormat {1}", args.FileName ?? "Null File Name Args", sourceTaxFileFormat.ToString()));
                    ShowProgress(UserPrompts.ProgressOpenTaxReturn);
                    // The Wnta configuration lock check runs again on every pass.
                    if (AnyLockedFileProblem(ConfigConst.WntaConfiguration))
                    {
                        CloseProgress();
                        ShutdownAppGracefully(new ApplicationException("Locked WntaConfiguration", new ApplicationException("Locked WntaConfiguration")));
                        return null;
                    }


                    // A file whose last four characters match the previous-year entry is not
                    // opened; a NewTaxReturn command with it as TransferFilename is published
                    // instead, and this call returns false.
                    if (!args.IsTaxMLReturn && IsPreviousYearTaxReturn(args.FileName))
                    {
                        CloseProgress();
                        NewTaxReturnEventArgs newTaxReturnEventArgs = new NewTaxReturnEventArgs();
                        newTaxReturnEventArgs.TransferFilename = args.FileName;
                        UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.NewTaxReturn, this, newTaxReturnEventArgs);
                        return false;
                    }

                    // The TaxContainer format opens through the container persistence service,
                    // while TaxML files and any other format go through the data model service.
                    if (sourceTaxFileFormat == TaxFileFormat.TaxContainer && !args.IsTaxMLReturn)
                    {
                        Logger.Instance().Info("FileIO.TaxReturnUseCaseController.OpenTaxReturn.OpeningFileTaxContainer");
                        this.ActiveTaxReturn = this.taxContainerPersistenceService.CreateTaxReturnProject(context);

                        // A null result from the container service ends the open without an alert.
                        if (this.ActiveTaxReturn == null)
                        {
                            return false;
                        }
                        myTaxService.ActiveTaxReturnProject = this.ActiveTaxReturn;
                    }
                    else
                    {
                        Logger.Instance().Info("FileIO.TaxReturnUseCaseController.OpenTaxReturn.OpeningFileInBinary");
                        this.ActiveTaxReturn = myTaxService.CreateTaxReturnProject(context);
                        myTaxService.ActiveTaxReturnProject = this.ActiveTaxReturn;
                    }

                    IEntitlementService entitlementService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IEntitlementService>();
                    if (entitlementService == null)
                    {
                        entitlementService = EntitlementService.Instance;
                    }
                    entitlementService.TaxReturnProjectCreated();

                    Intuit.Dalvevik.Quaroria.Service.Import.IImportService importService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<Intuit.Dalvevik.Quaroria.Service.Import.IImportService>();
                    if (importService != null)
                    {
                        importService.InitializeImport(false);
                    }

                    IBookmarks bookmarksService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IBookmarks>();
                    if (bookmarksService != null)
                    {
                        bookmarksService.Initialize();
                    }
                    IPersistentStore persistentStore = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IPersistentStore>();
                    if (persistentStore != null)
                    {
                        persistentStore.LoadPersistence();
                    }

                    if (this.IntializeFuegoServiceDelegate != null)
                    {
                        this.IntializeFuegoServiceDelegate();
                    }

                    // DisableW2Widget runs only outside small business mode.
                    if (!EasyStepActions.IsSmallBusiness)
                    {
                        //DisableW2Widget
                        DisableW2Widget();
                    }


                    // The created event gets the federal formset ID, or an empty string when none
                    // is set, and no transfer file name.
                    this.TaxReturnCreated(this, new TaxReturnCreatedEventArgs(this.ActiveTaxReturn, DisplayTaxReturnMode.Interview, oldTaxReturn, args.Mode, string.IsNullOrEmpty(myTaxService.FederalFormsetId) ? string.Empty : myTaxService.FederalFormsetId, string.Empty));

                    if (oldTaxReturn != null)
                    {
                        TaxReturnProjectContext deleteContext = new TaxReturnProjectContext(oldTaxReturn);
                        myTaxService.DeleteTaxReturnProject(deleteContext);
                    }

                    // Setting DefaultDirectory to the file path stores the file's folder; the
                    // return is then added to the recent returns list.
                    DefaultDirectory = this.ActiveTaxReturn.PersistenceName;
                    TaxReturnService.Instance.AddReturn(this.ActiveTaxReturn.PersistenceName);

                    IPrintManager printMgr = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IPrintManager>();
                    if (printMgr != null)
                    {
                        printMgr.Initialize();
                    }
                    else
                    {
                        // if no registered Instance create new instance and 
                        PrintManager.RegisterInstance();
                    }

                    CloseProgress();

                    // Turns on the attachments option only when the opened return already has an
                    // attachment.
                    if (IsAnyAttachmentAttached())
                    {
                        UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SetAttachmentsOption, this, new AttachmentsEventArgs(true));
                    }

                    // Stop returns the elapsed load time, which goes into the FileIOOpen metric
                    // together with the format actually used after any switch.
                    SendMetricsForFileIOOpen(PerformanceTracking.Stop("Load Existing Tax Return"), sourceTaxFileFormat);
                    Logger.Instance().Info(string.Format("FileIO.TaxReturnUseCaseController.OpenTaxReturn - File {0} opened in FileFormat {1}", args.FileName ?? "Null File Name Args", sourceTaxFileFormat.ToString()));
                    // Returns whose security data version equals MIN_SUPPORTED_VERSION must go
                    // through the upgrade dialog. Declining it, or ending the forced
                    // ModifyCredentials without a password change or removal, closes the return
                    // without a save prompt and sends metrics with both flags false.
                    if (TaxContainerAuthenticationManager.Instance.SecurityData != null &&
                        !string.IsNullOrEmpty(TaxContainerAuthenticationManager.Instance.SecurityData.Version) &&
                        TaxContainerAuthenticationManager.Instance.SecurityData.Version == TaxContainerAuthenticationManager.MIN_SUPPORTED_VERSION)
                    {
                        SecurityEnhancement securityEnv = new SecurityEnhancement();
                        securityEnv.ShowDialog();
                        // The close that may follow skips the save prompt.
                        var closeTaxReturnEventArgs = new CloseTaxReturnDocumentEventArgs();
                        closeTaxReturnEventArgs.CloseWithoutPromptingForSave = true;
                        Dictionary<string, string> metricsProps = new Dictionary<string, string>();

                        // Only an explicit false dialog result counts as declined; a dialog closed
                        // with no result goes on to the forced credentials dialog.
                        if (securityEnv.DialogResult.HasValue)
                        {
                            if (!securityEnv.DialogResult.Value)
                            {
                                metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDUPDATED, false.ToString());
                                metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDREMOVED, false.ToString());
                                SendMetricsForPasswordUpgarde(metricsProps);
                                // The close handler returns true when the return was closed, so
                                // the open then reports false.
                                return !(bool)CloseCurrentTaxReturnHandler(null, closeTaxReturnEventArgs);
                            }
                        }

                        if (!ModifyCredentials(true))
                        {
                            metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDUPDATED, false.ToString());
                            metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDREMOVED, false.ToString());
                            SendMetricsForPasswordUpgarde(metricsProps);
                            return !(bool)CloseCurrentTaxReturnHandler(null, closeTaxReturnEventArgs);
                        }
                        // A removed password already sent its metrics from
                        // OnRemovePasswordPressed, so only the flag is reset here.
                        if (!isPasswordRemoved)
                        {
                            metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDUPDATED, true.ToString());
                            metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDREMOVED, false.ToString());
                            SendMetricsForPasswordUpgarde(metricsProps);
                        }
                        else
                        {
                            isPasswordRemoved = false;
                        }
                    }

                    // The OII flags are set only on this success path.
                    OIIHandler.SetLoginAndOIIExperimentFlag();
                    return true;
                }
                catch (AuthenticationServiceOperationException authenticationOpEx)
                {
                    Logger.Instance().Info(string.Format("FileIO.TaxReturnUseCaseController.OpenTaxReturn Authentication exception for file {0} in format {1}", args.FileName ?? "Null File Name Args", sourceTaxFileFormat.ToString()));
                    PerformOpenExceptionCleanup();

                    // After an authentication failure the user is asked for credentials for the
                    // same file. Accepted credentials go on the context and the loop retries;
                    // cancelling returns false.
                    AuthenticationContext authContext = new AuthenticationContext();
                    if (context != null)
                    {
                        authContext.FileName = context.PersistenceName;
                        authContext.ResultCode = (AuthenticationResultCode)(authenticationOpEx.Code);
                        authContext.Credentials = context.Credentials;

                        if (PromptForCredentials(ref authContext))
                        {
                            context.Credentials = authContext.Credentials;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    continue;
                }
                catch (EncryptionProviderException)
                {
                    // An encryption failure is reported as a corrupt file and ends the open
                    // without a retry.
                    PerformOpenExceptionCleanup();
                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this,
                    new AlertEventArgs(String.Format("{0}\n\n{1}", "Looks like your tax file is corrupt, we’re having trouble opening your return.", "Try opening again. If that doesn’t solve the problem, create a new tax return."), MessageBoxButtons.OK, MessageBoxIcon.Stop));
                    return false;
                }
                catch (PersistenceException persistenceException)
                {
                    PerformOpenExceptionCleanup();

                    Logger.Instance().Error(persistenceException);

                    // A ModernFocus error shows a generic open error and stops without a retry or
                    // a report.
                    if (persistenceException.ContainerExceptionErrorCode == ContainerErrorCodes.ModernFocus_Exception)
                    {
                        AlertEventArgs alert = new AlertEventArgs(UserPrompts.FailCreateReturnUnknownReason, MessageBoxButtons.OK);
                        alert.Prompt = String.Format("Error in opening Tax Return File.");
                        alert.Buttons = MessageBoxButtons.OK;
                        alert.Icon = MessageBoxIcon.Stop;
                        UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, alert);
                        return false;
                    }

                    // If we encounter a MS extended XSD content exception while loading the file in TaxContainer format
                    // we will load the file in binary format
                    if (persistenceException.ContainerExceptionErrorCode == ContainerErrorCodes.XmlValidity_Exception
                        && !isRetryInBinary)
                    {
                        Logger.Instance().Info(string.Format("FileIO.TaxReturnUseCaseController.OpenTaxReturn Attempted to open {0} in tax container. Trying legacy now ...", args.FileName ?? "Null File Name Args"));
                        // Uses up the single format switch shared with the InvalidFormat case
                        // below.
                        isRetryInBinary = true;
                        sourceTaxFileFormat = TaxFileFormat.LegacyTaxFile;
                        continue;
                    }

                    // Any other container error becomes an alert through
                    // CreateAlertEventArgsForOpen. Only codes accepted by
                    // IsValidErrorCodeForAutoFailOver also send a background problem report and a
                    // metrics event carrying the report code.
                    AlertEventArgs eventArgs = this.CreateAlertEventArgsForOpen(persistenceException.ContainerExceptionErrorCode, args);

                    if (IsValidErrorCodeForAutoFailOver(eventArgs.LegacyError))
                    {
                        SendMetricsForTaxContainerFailOver("FileIOAutoFailOverOpen");
                        // The report properties mark it as a background report and record the
                        // feature, operation and HResult.
                        Dictionary<string, string> reportProperties = new Dictionary<string, string>()
                        {
                            {"BackgroundException", Boolean.TrueString },
                            {"Feature", "TaxContainer" },
                            {"Operation", "Open" },
                            {"HResult",GetHResultFromException( persistenceException ) }
                        };

                        // The last argument is true here, while the save path passes false.
                        long reportCode = ProblemReporterService.Instance.SendReportInBackground(
                             this,
                             persistenceException,
                             "TaxContainer",
                             reportProperties,
                             true);

                            SendMetricsForException(persistenceException, "TaxContainerFileOpenException", reportCode);
                    }
                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, eventArgs);

                    return false;
                }
                catch (ServiceOperationException serviceOpEx)
                {
                    PerformOpenExceptionCleanup();

                    Logger.Instance().Error(serviceOpEx);
                    StringBuilder finalPrompt = new StringBuilder();

                    // The alert starts with the generic unknown-reason text; the switch below
                    // replaces it per code.
                    AlertEventArgs alert = new AlertEventArgs(UserPrompts.FailCreateReturnUnknownReason, MessageBoxButtons.OK);

                    // InvalidFormat on a pass before any switch changes sourceTaxFileFormat and
                    // retries; after a switch it shows the open alert built for
                    // ModernFocus_Exception. Codes not listed keep the generic alert.
                    switch ((ExceptonCodes)serviceOpEx.Code)
                    {                        
                        case ExceptonCodes.InvalidGroupTemplateId:
                            finalPrompt.AppendFormat("{0}", UserPrompts.OpenUnknownTemplate);
                            alert.Prompt = finalPrompt.ToString();
                            alert.Buttons = MessageBoxButtons.OK;
                            alert.Icon = MessageBoxIcon.Warning;
                            alert.LegacyError = serviceOpEx.LegacyCode;
                            break;
                        case ExceptonCodes.InvalidFormat:
                            if (isRetryInBinary)
                            {
                                alert = CreateAlertEventArgsForOpen(ContainerErrorCodes.ModernFocus_Exception, args);
                                alert.Icon = MessageBoxIcon.Warning;
                            }
                            else
                            {
                                isRetryInBinary = true;
                                sourceTaxFileFormat = TaxFileFormat.TaxContainer;
                                continue;
                            }
                            break;
                        case ExceptonCodes.FormSetNotFound:
                            // When HandleStateFormsetNotFoundDuringOpenScenario shows its own
                            // state prompt, no second alert is published.
                            if (this.HandleStateFormsetNotFoundDuringOpenScenario(serviceOpEx))
                            {
                                return false;
                            }
                            // If the state prompt could not be shown, a generic formset message is
                            // used instead.
                            finalPrompt.Append("Some formsets are not present on this machine. Please install all formsets.");
                            alert.Prompt = finalPrompt.ToString();
                            alert.Buttons = MessageBoxButtons.OK;
                            alert.Icon = MessageBoxIcon.Warning;
                            alert.LegacyError = serviceOpEx.LegacyCode;
                            break;
                        case ExceptonCodes.Unknown:
                            finalPrompt.AppendFormat("{0}", UserPrompts.FailCreateReturnUnknownReason);
                            alert.Prompt = finalPrompt.ToString();
                            alert.Buttons = MessageBoxButtons.OK;
                            alert.Icon = MessageBoxIcon.Warning;
                            alert.LegacyError = serviceOpEx.LegacyCode;
                            break;
                        // ReadOnly reuses the open read-only prompt.
                        case ExceptonCodes.ReadOnly:
                            alert.Prompt = UserPrompts.OpenReadOnly;
                            alert.Buttons = MessageBoxButtons.OK;
                            alert.Icon = MessageBoxIcon.Warning;
                            alert.LegacyError = serviceOpEx.LegacyCode;
                            break;
                    }

                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, alert);

                    return false;
                }
                catch (CalcShutdownException calcShutdownEx)
                {
                    // A calculation shutdown is sent to the problem reporter with
                    // kFileOpenCalcErrorMessage instead of being shown as an alert.
                    PerformOpenExceptionCleanup();

                    ProblemReporterService.Instance.ReportException(this, calcShutdownEx, kFileOpenCalcErrorMessage);

                    return false;
                }
            }
        }

        /// <summary>
        /// Publishes the upgrade result under TRINITY_EVENT_SHA256_UPGRADE with the two flags the
        /// caller set.
        /// </summary>
        private void SendMetricsForPasswordUpgarde(Dictionary<string, string> properties)
        {
            UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(TRINITY_EVENT_SHA256_UPGRADE, properties));
        }

        /// <summary>
        /// Reads the field at index 0 of the first copy; an empty value means absent and nothing is
        /// written. It expects a data model service to be registered.
        /// </summary>
        private void DisableW2Widget()
        {
            ITaxDataModelService tdmService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxDataModelService>();
            string widgetValue = tdmService.GetFormFieldValue(W2WidgetFormName, W2WidgetFieldId, 0, 0);
            if (string.IsNullOrEmpty(widgetValue)){ return; }
            if (widgetValue == W2EnabledValue)
            {
                tdmService.SetFormFieldValue(W2WidgetFormName, W2WidgetFieldId, 0, W2DisabledValue);
            }
        }

        /// <summary>
        /// Maps a container error code to an alert prompt and LegacyError. For example,
        /// FileNotFoundError yields the directory-not-found prompt with
        /// ErrorCodeForTaxContainerFileNotFoundException, which IsValidErrorCodeForAutoFailOver
        /// rejects, so no background report follows.
        /// </summary>
        private AlertEventArgs CreateAlertEventArgsForOpen(ContainerErrorCodes containerErrorCodes, OpenTaxReturnEventArgs args)
        {
            // Defaults to the corrupt-file prompt and the generic open code, which unmatched
            // errors keep unless the extension or name checks change them.
            var prompt = UserPrompts.CorruptTaxContainerOpenBackupFile;
            var errorCode = ErrorCodeForTaxContainerOpenException;

            switch (containerErrorCodes)
            {
                case ContainerErrorCodes.DirectoryNotFoundError:
                    prompt = UserPrompts.TaxContainerOpenDirectoryNotFoundMessage;
                    errorCode = ErrorCodeForTaxContainerDirectoryNotFoundException;
                    break;
                case ContainerErrorCodes.FileNotFoundError:
                    prompt = UserPrompts.TaxContainerOpenDirectoryNotFoundMessage;
                    errorCode = ErrorCodeForTaxContainerFileNotFoundException;
                    break;
                case ContainerErrorCodes.ContainerLoadInvalidXSDError:
                    errorCode = ErrorCodeForTaxContainerOpenInvalidXSDException;
                    break;
                case ContainerErrorCodes.AccessDenied:
                    prompt = UserPrompts.OpenReadOnly;
                    errorCode = ErrorCodeForTaxContainerUnauthorizedException;
                    break;
                default:
                    // The extension check runs first, so a bad extension takes precedence over a
                    // "._" name; that check also sends a metric.
                    if (!IsValidFileExtension(args))
                    {
                        errorCode = ErrorCodeForTaxContainerOpenInvalidFileExtensionException;
                    }
                    else if (IsMACResourceFile(args))
                    {
                        prompt = UserPrompts.TaxContainerOpenInvalidMACResourceFile;
                        errorCode = ErrorCodeForTaxContainerOpenInvalidMACResourceFile;
                    }
                    break;
            }

            return new AlertEventArgs(prompt, MessageBoxButtons.OK)
            {
                LegacyError = errorCode,
            };
        }

        /// <summary>
        /// Every open catch calls this before any prompt or retry, so progress closes and the
        /// container authentication state from the failed attempt is cleared.
        /// </summary>
        private void PerformOpenExceptionCleanup()
        {
            CloseProgress();
            TaxContainerAuthenticationManager.Instance.ResetTaxContainerAuthenticationProperties();
        }

        /// <summary>
        /// Compares the upper-cased extension with DefaultExtension. ".TAX2018" passes; ".taxml"
        /// fails, and so does a name without an extension, because Path.GetExtension returns an
        /// empty string. A failure also sends a metric with the file name.
        /// </summary>
        private bool IsValidFileExtension(OpenTaxReturnEventArgs args)
        {
            bool isValidFileExtension = true;

            string fileExtension = Path.GetExtension(args.FileName);
            if (fileExtension != null)
            {
                if (!fileExtension.ToUpper().EndsWith(DefaultExtension.ToUpper()))
                {
                    isValidFileExtension = false;
                    this.SendMetricsForInValidFileExtension(args.FileName, fileExtension);
                }
            }
        
            return isValidFileExtension;
        }

        /// <summary>
        /// Looks only at the file name part: "._a.tax2018" is flagged and "a.tax2018" is not.
        /// </summary>
        private bool IsMACResourceFile(OpenTaxReturnEventArgs args)
        {
            bool isMACResourceFile = false;

            string fileName = Path.GetFileName(args.FileName);
            if (!String.IsNullOrEmpty(fileName))
            {
                if (fileName.StartsWith("._"))
                {
                    isMACResourceFile = true;
                }
            }

            return isMACResourceFile;
        }

        /// <summary>
        /// Returns false, so the caller shows its generic alert, when the exception has no
        /// FormsetId list, no data model service is registered, or any ID lacks a display name.
        /// Otherwise it shows one OK/Cancel prompt and returns true whichever button was pressed.
        /// For IDs AB and CD it looks up S2018AB and S2018CD, joins their display names with ", ",
        /// and on OK publishes a state purchase command with the prefixed IDs.
        /// </summary>
        internal bool HandleStateFormsetNotFoundDuringOpenScenario(ServiceOperationException exc)
        {
            List<string> stateId = exc.Data["FormsetId"] as List<string>;
            if (stateId == null || stateId.Count == 0)
            {
                return false;
            }

            ITaxDataModelService tdmService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxDataModelService>();
            if (tdmService == null )
            {
                return false;
            }

            // Each ID gets the "S2018" prefix before its display name is looked up.
            List<string> stateList =
                (from x in stateId
                 let Statename = "S2018" + x
                 select tdmService.GetFormsetInfoMapValue("tpsFormsetId", Statename, "displayName")).ToList();
            if (!stateList.All(nameTag => !string.IsNullOrWhiteSpace(nameTag)))
            {
                return false;
            }
            // Aggregate without a seed needs at least one element; the list has as many elements
            // as stateId, which was checked to be non-empty above.
            string concatStateName = stateList.Aggregate((x, y) => x + ", " + y);
            StringBuilder finalPrompt = new StringBuilder();
            finalPrompt.AppendFormat("{0}", string.Format(UserPrompts.FormsetCouldNotBeLoaded, concatStateName));

            // The buttons are changed to OK/Cancel with custom labels.
            AlertEventArgs alertArgs = new AlertEventArgs(finalPrompt.ToString(), MessageBoxButtons.OK)
            {
                Buttons = MessageBoxButtons.OKCancel,
                Icon = MessageBoxIcon.None,
                LegacyError = exc.LegacyCode,
                OkButtonTextOverride = "Download my state forms",
                CancelButtonTextOverride = "Cancel",
            };
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, alertArgs);
            
            if (alertArgs.Result == DialogResult.OK)
            {
                StateFulfillEventArgs e = new StateFulfillEventArgs();
                e.StateList = stateId.Select(x => "S2018" + x).ToList();
                e.StateDownloadDuringTaxContainerOpen = true;
                UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.PurchaseStates", this, e);
            }
            return true;
        }

        /// <summary>
        /// Each metrics helper below publishes one metrics event and logs any exception, so a
        /// metrics failure does not stop an open or save.
        /// </summary>
        private void SendMetricsForException(PersistenceException persistenceException, string eventName, long errorCode)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                properties["ContainerExceptionErrorCode"] = persistenceException.ContainerExceptionErrorCode.ToString();
                properties["ProblemReportErrorCode"] = errorCode.ToString();
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
        }

        private void SendMetricsForException(string eventName)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
        }
        private void SendMetricsForFileIOOpen(long time, TaxFileFormat fileFormat)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                string eventName = "FileIOOpen";
                properties["TaxFileFormat"] = fileFormat.ToString();
                properties["TimeInMilliSeconds"] = time.ToString();
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
        }


        /// <summary>
        /// The retry flag tells whether the single lock retry in SaveTaxReturnHandler was used
        /// before the save succeeded.
        /// </summary>
        private void SendMetricsForFileIOSave(
            long time
            , TaxFileFormat fileFormat
            , bool attemptedToRetrySaveAfterIOExceptionInTaxContainer)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                string eventName = "FileIOSave";
                properties["TaxFileFormat"] = fileFormat.ToString();
                properties["TimeInMilliSeconds"] = time.ToString();
                properties["AttemptedToRetrySaveAfterIOException"] = attemptedToRetrySaveAfterIOExceptionInTaxContainer.ToString();
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
        }

        private void SendMetricsForFileIORetry(TaxFileFormat fileFormat)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                string eventName = "FileIOSaveRetry";
                properties["TaxFileFormat"] = fileFormat.ToString();
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
        }

        /// <summary>
        /// Sent by IsValidFileExtension with the full file name and its extension.
        /// </summary>
        private void SendMetricsForInValidFileExtension(
            string fileName
            , string fileExtension)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                string eventName = "FileIOOpenInvalidFileExtension";
                properties["FileName"] = fileName;
                properties["FileExtension"] = fileExtension;
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
        }

        /// <summary>
        /// Sent with an empty property set, under the open or save failover event name.
        /// </summary>
        private void SendMetricsForTaxContainerFailOver(string eventName)
        {
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
        }
        /// <summary>
        /// Runs only when Fuego services are supported. An existing registration is initialized
        /// again; otherwise the singleton is initialized and registered.
        /// </summary>
        private void InitializeFuegoServices()
        {
            if (FuegoServiceConfig.IsFuegoServiceSupported())
            {
                IFuegoService fuegoService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IFuegoService>();
                if (fuegoService != null)
                {
                    fuegoService.Initialize();
                }
                else
                {
                    fuegoService = FuegoService.Instance;
                    fuegoService.Initialize();
                    Intuit.Dalvevik.Map.Factory.Ioc.Register<IFuegoService>(fuegoService);
                }
            }
        }

        /// <summary>
        /// Used on the first save-lock retry. It persists the active return as a recovery copy
        /// under a temporary name, records that path so CloseTaxReturnHandler deletes it, and
        /// removes any recent-list entry for it.
        /// </summary>
        internal void SaveTempLegacyFileToReleaseFileHandleForOpenedLegacyTaxFile()
        {
            // The temporary name is derived from the active return's path by ZipContainerHelper.
            string tempTargetFilePath = ZipContainerHelper.GetTempFileName(ActiveTaxReturn.PersistenceName);
            // The copy is flagged as a recovery file and not as a new-return or Save As save.
            PersistTaxReturnProjectContext context = new PersistTaxReturnProjectContext(this.ActiveTaxReturn, tempTargetFilePath)
            {
                IsSaveNewReturnOrSaveAs = false,
                IsRecoveryFile = true
            };

            Logger.Instance().Info(string.Format("FileIO.TaxReturnUseCaseController.SaveTempLegacyFileToReleaseFileHandleForOpenedLegacyTaxFile {0}", tempTargetFilePath));
            myTaxService.PersistTaxReturnProject(context);
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTempLegacyFileToReleaseFileHandleForOpenedLegacyTaxFile CompletedSave");

            this.tempFilePathUsedForReleaseBinaryFileHandle = tempTargetFilePath;

            RemoveTheReferenceFromRecentFileList(tempTargetFilePath);
        }

        private void RemoveTheReferenceFromRecentFileList(string tempTargetFilePath)
        {
            Logger.Instance().Info(string.Format("FileIO.TaxReturnUseCaseController.RemoveTheReferenceFromRecentFileList.Start :{0}", tempTargetFilePath));
            Intuit.Dalvevik.Quaroria.Service.TaxDataModel.ITaxDataModelService tdmService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<Intuit.Dalvevik.Quaroria.Service.TaxDataModel.ITaxDataModelService>();
            if (tdmService != null)
            {                                
                // The removal passes the federal formset ID as the template ID.
                TaxReturnService.Instance.DeleteReturn(tempTargetFilePath, tdmService.FederalFormsetId);
            }
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.RemoveTheReferenceFromRecentFileList.End");
        }

        /// <summary>
        /// Handler for <see cref="ServiceCommands.OpenTaxReturnDocument"/> command
        /// (used by 2012 galleries to open an on-line tax return or a tax return
        /// within a Tax Return Document.
        /// </summary>
        /// <param name="sender">see Mediator pattern.</param>
        /// <param name="eventArgs">Type <see cref="OpenTaxReturnDocumentEventArgs"/></param>
        /// <returns>Result from <see cref="OpenTaxReturn"/></returns>
        internal object OpenTaxReturnDocumentHandler(object sender, EventArgs eventArgs)
        {
            // The document must carry return info. Its name becomes the file name, and a TaxML
            // format sets IsTaxMLReturn, which keeps the open off the container path.
            OpenTaxReturnDocumentEventArgs args = eventArgs as OpenTaxReturnDocumentEventArgs;
            if (args == null || args.TaxReturnDocument == null || args.TaxReturnDocument.TaxReturnInfo == null)
            {
                throw new System.ArgumentException("OpenTaxReturnDocumentHandler() ==> documentEventArgs or documentEventArgs.TaxReturnDocument passed in to this event handler cannot be null");
            }

            OpenTaxReturnEventArgs openTaxReturnEventArgs = new OpenTaxReturnEventArgs()
            {
                FileName = args.TaxReturnDocument.TaxReturnInfo.Name,
                TaxMLData = args.TaxReturnDocument.TaxMLData,
                IsTaxMLReturn = (args.TaxReturnDocument.TaxReturnInfo.Format == TaxDocumentFormat.TaxML),
            };

            return OpenTaxReturn(openTaxReturnEventArgs);
        }

        /// <summary>
        /// Handler for <see cref="ServiceCommands.CloseCurrentTaxReturn"/> command.
        /// </summary>
        /// <param name="sender">see Mediator pattern.</param>
        /// <param name="eventArgs">Type <see cref="CloseTaxReturnDocumentEventArgs"/></param>
        /// <returns>false if user cancels else true</returns>
        internal object CloseCurrentTaxReturnHandler(object sender, EventArgs eventArgs)
        {
            // With no active project there is nothing to close, so true is returned. Otherwise the
            // closing command runs first; only if it returns null or true is the closed command
            // published. False means the user cancelled.
            if (myTaxService.ActiveTaxReturnProject == null)
            {
                return true;
            }

            CloseTaxReturnDocumentEventArgs args =
                eventArgs as CloseTaxReturnDocumentEventArgs;
            if (args == null)
            {
                throw new ArgumentNullException("eventArgs", "CloseCurrentTaxReturnHandler() ==> EventArgs should be of type CloseTaxReturnDocumentEventArgs");
            }

            Object result;
            result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.TaxReturnClosing,
                this,
                new TaxReturnClosingEventArgs() { CloseWithoutPromptingForSave = args.CloseWithoutPromptingForSave });

            bool resultReturn = ((result == null) || ((bool)result));

            if (resultReturn == true)
            {
                result = UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.TaxReturnClosed",
                    this,
                    new TaxReturnClosedEventArgs() { IsTaxMLReturn = args.IsTaxMLReturn });
                resultReturn = ((result == null) || ((bool)result));
            }

            return resultReturn;
        }

        /// <summary>
        /// Rethrows the exception through BeginInvoke on the current thread's dispatcher, so it
        /// surfaces later from the dispatcher loop rather than inside the current call. Null and
        /// other object types are ignored.
        /// </summary>
        private void ShutdownAppGracefully(object o)
        {
            if (o == null)
            {
                return;
            }

            if (o is ApplicationException)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    throw o as ApplicationException;
                });
                return;
            }

            if (o is Intuit.Dalvevik.Quaroria.Service.ServiceOperationException)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    throw o as Intuit.Dalvevik.Quaroria.Service.ServiceOperationException;
                });
                return;
            }
        }

        /// <summary>
        /// Compares the last four characters of the file name with four characters in a segment of
        /// the configured PreviousYearRegistryKey path. The segment must contain the marker in
        /// wntaYear, and the four characters are the ones right after the marker and one more
        /// character. A file ending in "2017" matches a segment with "2017" in that place. Each
        /// matching segment overwrites the result, so the last one decides.
        /// </summary>
        private bool IsPreviousYearTaxReturn(string fileName)
        {
            bool isPreviousYearFile = false;
            if (!string.IsNullOrEmpty(fileName))
            {
                string packExtension = fileName.Substring(fileName.Length - 4, 4); //Modify to get exact year of extension
                string registry = Intuit.Dalvevik.Map.ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration).GetString("Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnServce.PreviousYearRegistryKey", "");
                string wntaYear = "turbotax";
                if (!string.IsNullOrEmpty(registry))
                {
                    foreach (string regLine in registry.Split('\\'))
                    {
                        if (regLine.ToLower().Contains(wntaYear))
                        {
                            isPreviousYearFile = (regLine.Substring(wntaYear.Length + 1, 4).Equals(packExtension));
                        }
                    }
                }
            }
            return isPreviousYearFile;
        }

        /// <summary>
        /// Deletes a tax return.
        /// </summary>
        /// <param name="sender">always <see cref="MainMenuView"/></param>
        /// <param name="ea"><see cref="DeleteTaxReturnEventArgs"/></param>
        /// <returns>true if operation is successful, otherwise false.</returns>
        private object DeleteTaxReturnHandler(object sender, EventArgs ea)
        {
            // Reports true unless deleting the file fails. The recent-list entry is removed before
            // the file delete is tried, and TaxReturnDeleted is raised even after a failed delete.
            // Arguments of any other type do nothing and return true.
            Boolean deleted = true;

            DeleteTaxReturnEventArgs args = ea as DeleteTaxReturnEventArgs;

            if (args != null)
            {
                Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnService.Instance.DeleteReturn(args.FileName, args.TemplateId);

                if (args.FileDelete)
                {
                    try
                    {
                        File.Delete(args.FileName);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance().Error(ex);
                        deleted = false;
                    }
                }

                TaxReturnDeleted(this, ea);
            }

            return deleted;
        }

        /// <summary>
        /// Shows the credentials dialog, then asks the container persistence service to add the
        /// password to the active return. A change is saved at once through the service save
        /// command, which reaches SaveTaxReturnHandler. In forced mode the result also counts a
        /// removal, so only declining both gives false.
        /// </summary>
        public bool ModifyCredentials(bool isForced = false)
        {
            // The format is read only to tag the menu click metric.
            TaxFileFormat saveTaxFileFormat = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxReturnService>().GetLatestTaxFileFormat();

            bool isPasswordChanged = false;

            ModifyCredentialsView view = new ModifyCredentialsView(isForced);
            // Only in forced mode is the dialog's remove-password action wired to
            // OnRemovePasswordPressed.
            if(isForced)
                view.OnRemovePasswordPressed += OnRemovePasswordPressed;

            IDialogPrompt dialogProxy = new Map.UI.Wpf.WpfDialogPromptProxy(view);
            UseCaseMeditor.CommandMediator.Publish(
                UseCaseCommands.DialogPrompt,
                dialogProxy,
                new EventArgs());

            if (this.taxContainerPersistenceService != null &&
                this.ActiveTaxReturn != null)
            {
                isPasswordChanged = this.taxContainerPersistenceService.AddPasswordToTaxContainerReturn(this.ActiveTaxReturn);
                
                if (isPasswordChanged)
                {
                    SaveTaxReturnDocumentEventArgs eventArgs = new SaveTaxReturnDocumentEventArgs()
                    {
                        SaveAs = false
                    };
                    SaveTaxReturnServiceCommandHandler(this, eventArgs);
                }
            }

            // The menu click metric is sent whether or not anything changed.
            ApplicationUtils.SendMenuItemClickedMetrics(new Dictionary<string, string>() { { "MenuName", "Password" }, { "FileFormat", saveTaxFileFormat.ToString() } });
            if (isForced)
                return isPasswordChanged | isPasswordRemoved;
            return isPasswordChanged;
        }

        /// <summary>
        /// Records a removal for the forced flow in OpenTaxReturn, and sends the upgrade metric
        /// with both flags true.
        /// </summary>
        private void OnRemovePasswordPressed()
        {
            isPasswordRemoved = true;
            Dictionary<string, string> metricsProps = new Dictionary<string, string>();
            metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDUPDATED, true.ToString());
            metricsProps.Add(TRINITY_EVENT_SHA256_UPGRADE_PASSWORDREMOVED, true.ToString());
            SendMetricsForPasswordUpgarde(metricsProps);

        }


        /// <summary>
        /// Returns true, and copies the new credentials back through authContext, only when the
        /// dialog result is true; null or false leaves them unchanged.
        /// </summary>
        internal bool PromptForCredentials(ref AuthenticationContext authContext)
        {
            if (authContext == null)
            {
                throw new ArgumentNullException("authContext");
            }

            PromptForCredentialsViewModel viewModel = new PromptForCredentialsViewModel(authContext.FileName, authContext.Credentials);

            IDialogPrompt dialogProxy = new Map.UI.Wpf.WpfDialogPromptProxy(new PromptForCredentialsView(viewModel));
            Object result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, dialogProxy, new EventArgs());
            if (result != null && true == (bool?)result)
            {
                authContext.Credentials = viewModel.Credentials;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A saved return uses its file name without extension. An unsaved one builds a name from
        /// the DefaultFileNamePattern setting by filling placeholders with taxpayer and template
        /// values, then removing characters not allowed in file names. A missing pattern or a
        /// ServiceOperationException gives an empty string.
        /// </summary>
        internal string DefaultFileName()
        {
            // if the document path is not set return the default file name pattern
            if (!String.IsNullOrEmpty(this.ActiveTaxReturn.PersistenceName))
            {
                return System.IO.Path.GetFileNameWithoutExtension(this.ActiveTaxReturn.PersistenceName);
            }

            string defaultFileName = String.Empty;
            try
            {
                string filenamePattern = Intuit.Dalvevik.Map.ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration).GetString("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.DefaultFileNamePattern", String.Empty);
                if (!String.IsNullOrEmpty(filenamePattern))
                {
                    string lastName = String.Empty;
                    string firstName = String.Empty;
                    string firstInitial = String.Empty;
                    string businessName = String.Empty;

                    // Only the first payer is used; the return name, year and type come from the
                    // payee's template.
                    TaxPayerInfo info = this.myTaxService.GetTaxPayer(new TaxReturnProjectContext(this.ActiveTaxReturn));
                    if (info.Payer.Count > 0)
                    {
                        if (!String.IsNullOrEmpty(info.Payer[0].BusinessName))
                        {
                            businessName = info.Payer[0].BusinessName;
                        }
                        if (!String.IsNullOrEmpty(info.Payer[0].LastName))
                        {
                            lastName = info.Payer[0].LastName;
                        }
                        if (!String.IsNullOrEmpty(info.Payer[0].FirstName))
                        {
                            firstName = info.Payer[0].FirstName;
                        }
                        // With no last name the whole first name stands in for the initial;
                        // otherwise only its first letter is used.
                        if (String.IsNullOrEmpty(lastName))
                        {
                            firstInitial = firstName;
                        }
                        else if (!String.IsNullOrEmpty(firstName) && firstName.Length > 0)
                        {
                            firstInitial = firstName.Substring(0, 1);
                        }
                    }

                    string taxReturnName = info.Payee.Template.ShortName;
                    string taxYear = info.Payee.Template.TaxYear;
                    string returnType = info.Payee.Template.ReturnType;

                    // Placeholders with a leading underscore add a space only when the value is
                    // present. For last name Ames and first name Ben, "{LastName}{_FirstInitial}"
                    // becomes "Ames B". A "/" becomes " & ", so business name "A/B" reads "A & B";
                    // the other invalid characters are dropped.
                    StringBuilder fileName = new StringBuilder(filenamePattern);
                    fileName.Replace("{LastName}", lastName);
                    fileName.Replace("{_LastName}", String.IsNullOrEmpty(lastName) ? "" : " " + lastName);
                    fileName.Replace("{FirstName}", firstName);
                    fileName.Replace("{_FirstName}", String.IsNullOrEmpty(firstName) ? "" : " " + firstName);
                    fileName.Replace("{FirstInitial}", firstInitial);
                    fileName.Replace("{_FirstInitial}", String.IsNullOrEmpty(firstInitial) ? "" : " " + firstInitial);
                    fileName.Replace("{BusinessName}", businessName);
                    fileName.Replace("{_BusinessName}", String.IsNullOrEmpty(businessName) ? "" : " " + businessName);
                    fileName.Replace("{ReturnName}", taxReturnName);
                    fileName.Replace("{ReturnType}", returnType);
                    fileName.Replace("{_ReturnType}", String.IsNullOrEmpty(returnType) ? "" : " " + returnType);
                    fileName.Replace("{TaxYear}", taxYear);
                    fileName.Replace("\\", "");
                    fileName.Replace("/", " & ");
                    fileName.Replace(":", "");
                    fileName.Replace("*", "");
                    fileName.Replace("?", "");
                    fileName.Replace("\"", "");
                    fileName.Replace("<", "");
                    fileName.Replace(">", "");
                    fileName.Replace("|", "");
                    defaultFileName = fileName.ToString();
                }
                else
                {
                    Logger.Instance().Error(String.Format("Missing Default File Name Pattern '{0}' entry in WNTA Configuration", "Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.DefaultFileNamePattern"));
                }
            }
            catch (ServiceOperationException soEx)
            {
                Logger.Instance().Error(soEx);
            }

            return defaultFileName;
        }

        /// <summary>
        /// Translates the service save request into SaveTaxReturnEventArgs and publishes it, so the
        /// subscribed SaveTaxReturnHandler runs; a null or true result counts as saved.
        /// </summary>
        internal object SaveTaxReturnServiceCommandHandler(object sender, EventArgs eventArgs)
        {
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnServiceCommandHandler");
            SaveTaxReturnDocumentEventArgs args =
                eventArgs as SaveTaxReturnDocumentEventArgs;
            if (args == null)
            {
                throw new ArgumentNullException("eventArgs", "SaveTaxReturnServiceCommandHandler() ==> EventArgs should be of type SaveTaxReturnDocumentEventArgs");
            }

            SaveTaxReturnEventArgs saveTaxReturnEventArgs = new SaveTaxReturnEventArgs()
            {
                IsTaxMLReturn = (args.SaveAsFormat == TaxDocumentFormat.TaxML),
                TaxReturn = args.TaxReturn,
                TargetFileName = args.TargetFileName,
                SaveAs = args.SaveAs
            };

            Object result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.SaveTaxReturn, this, saveTaxReturnEventArgs);
            return ((result == null) || ((bool)result));
        }

        /// <summary>
        /// Adds the minutes since the last save to the stored active time, unless the return was
        /// transmitted. The first save rounds up and later saves round to nearest: for 150,000 ms
        /// (2.5 minutes), a first save adds 3 and a later one adds 2, because Math.Round rounds a
        /// midpoint to the even number. The total is kept between 1 and 999999 and written as six
        /// digits, so 6 is stored as "000006".
        /// </summary>
        private void SetActiveTime()
        {
            try
            {
                // (Dev note: (1m23s -> 2m))

                // Get the total amount of time in milliseconds (truncated).
                long timeSpentWithoutSave = PerformanceTracking.SessionElapsedTime("Time Spent Without Save");

                // A transmitted return keeps its stored active time.
                IFilingStatusInterop filingStatusInteropService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IFilingStatusInterop>();
                if (filingStatusInteropService != null && filingStatusInteropService.IsTransmitted)
                {
                    return;
                }

                ITaxDataModelService tdmService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxDataModelService>();
                if (tdmService != null)
                {
                    int activeTimeField;
                    // A missing or non-numeric field parses as 0 and is treated like a first save.
                    int.TryParse(tdmService.GetFormFieldValue(FORMID_FEFHDSUM, FIELDID_ACTIVE_TIME, 0), out activeTimeField);
                    int currentActiveTime = 0;

                    // If we are making the first save, round the millisecond time up to minutes.
                    if (activeTimeField == 0)
                    {
                        currentActiveTime = (int)Math.Ceiling(timeSpentWithoutSave / (double)MillisecondsInMinute);
                    }
                    else // Else, round to nearest minute.
                    {
                        currentActiveTime = (int)Math.Round(timeSpentWithoutSave / (double)MillisecondsInMinute);
                    }

                    // Add the current time to any previously accrued time.
                    activeTimeField += currentActiveTime;

                    // Ensure that time read is between 1 and 999999.
                    if (activeTimeField < 1)
                    {
                        activeTimeField = 1;
                    }
                    if (activeTimeField > 999999)
                    {
                        activeTimeField = 999999;
                    }

                    // Left pad the number with leading zeros to extend to 6 characters.
                    tdmService.SetFormFieldValue(FORMID_FEFHDSUM, FIELDID_ACTIVE_TIME, 0,
                                                 activeTimeField.ToString().PadLeft(6, '0'));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and sent as a metric, and the save goes on.
                Logger.Instance().Error("Error on Active Preparation Time calculation" + ex);

                Dictionary<string, string> properties = new Dictionary<string, string>();
                string eventName = "IRSSchema-ActiveTime";
                properties["Message"] = "Problem while calculating preptime: " + ex.Message;
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
        }

        /// <summary>
        /// Writes the whole minutes from the IPTIME stamp to now into PREPTIME, or 1 when the stamp
        /// is missing, unparsable or not in the past. "T" and "Z" are replaced so the stamp parses
        /// as an unmarked time, which is compared with local DateTime.Now. 90.7 minutes give 90,
        /// stored as "000090"; the value is kept between 1 and 999999.
        /// </summary>
        private void SetPrepTime()
        {
            try
            {
                ITaxDataModelService tdmService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxDataModelService>();
                if (tdmService != null)
                {
                    // Default of 1 minute if IP Time is null
                    int prepTime = 1;

                    if (tdmService != null && tdmService.ActiveTaxReturnProject != null)
                    {
                        string currentIPTime = tdmService.GetFormFieldValue(FORMID_FEFHDSUM, FIELDID_IP_TIME, 0);

                        if (!string.IsNullOrEmpty(currentIPTime))
                        {
                            currentIPTime = currentIPTime.Replace("T", " ").Replace("Z", "");
                            DateTime iptime;
                            if (DateTime.TryParse(currentIPTime, out iptime))
                            {
                                try
                                {
                                    DateTime nowUTCTime = DateTime.Now;
                                    if (nowUTCTime > iptime)
                                    {
                                        prepTime = (int)((nowUTCTime - iptime).TotalMinutes);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.Instance().Error("Current Time was less than creation time" + ex);
                                    Dictionary<string, string> properties = new Dictionary<string, string>();
                                    string eventName = "IRSSchema-PrepTime";
                                    properties["Message"] = "Problem while calculating preptime: " + ex.Message;
                                    UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
                                }
                            }
                        }
                    }

                    // Ensure that time read is between 1 and 999999.
                    if (prepTime < 1)
                    {
                        prepTime = 1;
                    }
                    if (prepTime > 999999)
                    {
                        prepTime = 999999;
                    }

                    string finalPrepPriod = prepTime.ToString().PadLeft(6, '0');
                    tdmService.SetFormFieldValue(FORMID_FEFHDSUM, FIELDID_PREP_TIME, 0, finalPrepPriod);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance().Error("Error on Preparation Time calculation" + ex);

                Dictionary<string, string> properties = new Dictionary<string, string>();
                string eventName = "IRSSchema-PrepTime";
                properties["Message"] = "Problem while calculating preptime: " + ex.Message;
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", null, new MetricsAggregatorEventArgs(eventName, properties));
            }
        }

        /// <summary>
        /// #1153390 IRS Schema 3.1 support.
        /// The Active Preparation Time and Total Preparation Time should not be reset during SaveAs.
        /// But when we do "New Return from SaveAs return", only reset the Active Time value.
        /// </summary>
        private void ResetActiveTimeAndPrepTime()
        {
            // Setting ACTTIME to "0" makes the next SetActiveTime round up as on a first save; the
            // timer restart below drops the time counted so far.
            try
            {
                ITaxDataModelService tdmService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxDataModelService>();
                if (tdmService != null)
                {
                    tdmService.SetFormFieldValue(FORMID_FEFHDSUM, FIELDID_ACTIVE_TIME, 0, "0");
                    tdmService.SetFormFieldValue(FORMID_FEFHDSUM, FIELDID_PREP_TIME, 0, "0");
                }

                //Reset the timer
                PerformanceTracking.RestartTimer("Time Spent Without Save");
            }
            catch (Exception ex)
            {
                Logger.Instance().Error("Error on Reset Active Preparation Time" + ex);
            }
        }

        /// <summary>
        /// Updates both timing fields before each save when the IsIRSSchemaSupported setting is
        /// true or missing; any failure is logged and the save goes on.
        /// </summary>
        private void CaptureIRSSchemaFields()
        {
            try
            {
                if (ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration).GetBoolean(IRSSchemaHandler.IsIRSSchemaSupported, true))
                {
                    SetActiveTime();
                    SetPrepTime();
                }
            }
            catch (Exception e)
            {
                Logger.Instance().Error("TaxReturnUseCaseController::CaptureIRSSchemaFields: Failed to update the PREPTIME and ACTTIME for the IRS Schema" + e);
            }
        }

        /// <summary>
        /// Handler for SaveTaxReturn command.
        /// </summary>
        /// <param name="sender">see Mediator pattern.</param>
        /// <param name="ea">Type <see cref="SaveTaxReturnEventArgs"/></param>
        /// <returns></returns>
        private object SaveTaxReturnHandler(object sender, EventArgs ea)
        {
            // First it captures the timing fields and restarts the timer, even if the save is
            // later cancelled. Then come an optional password reminder, argument checks, a Save As
            // dialog when needed, and a loop that retries once after a file lock. Returns true
            // when saved and false when cancelled or failed.
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler.StartSave");
            CaptureIRSSchemaFields();
            // Restarting here makes the next SetActiveTime count from this save attempt.
            PerformanceTracking.RestartTimer("Time Spent Without Save");

            //check password popup counter for cancel.
            if (taxContainerPersistenceService.ShowPasswordDialog() &&  taxContainerPersistenceService.PswdReminderCount<2)
            {
                // The reminder needs the service to ask for it and PswdReminderCount below 2; the
                // count rises before the dialog, so after two reminders no more appear unless the
                // count is lowered. Declining aborts the save only when ForcedToAddPassword is
                // true.
                bool isEncrptionMandatory = ConfigManager.GetBoolean(ConfigConst.WntaConfiguration, ForcedToAddPassword, false);
                taxContainerPersistenceService.PswdReminderCount++;
                if (!ModifyCredentials(false) && isEncrptionMandatory)
                {
                    return false;
                }
            }

            PerformanceTracking.Start("Save Tax Return");

            // The arguments are checked after the reminder, so the reminder can appear before a
            // null argument throws.
            if (ea == null)
            {
                throw new ArgumentNullException("ea");
            }

            SaveTaxReturnEventArgs args = ea as SaveTaxReturnEventArgs;
            if (args == null)
            {
                throw new ArgumentNullException("ea");
            }

            // Fuego data is saved before the tax return itself.
            IFuegoService fuegoService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IFuegoService>();
            if (fuegoService != null)
            {
                fuegoService.Save();
            }

            // TaxML requests always save as TaxML; otherwise the latest format from the return
            // service decides.
            TaxFileFormat saveTaxFileFormat;
            if (args.IsTaxMLReturn)
            {
                saveTaxFileFormat = TaxFileFormat.TaxML;
            }
            else
            {
                saveTaxFileFormat = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ITaxReturnService>().GetLatestTaxFileFormat();
            }
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler --> TaxFileFormat: " + saveTaxFileFormat.ToString());


            // The arguments may name a project, and otherwise the active one is used; with
            // neither, the save throws.
            TaxReturnProject currentTaxReturn = args.TaxReturn == null ? this.ActiveTaxReturn : args.TaxReturn;
            if (currentTaxReturn == null)
            {
                throw new InvalidOperationException("No Active Tax Return");
            }

            string targetFilePath = currentTaxReturn.PersistenceName;
            string sourceFilePath = targetFilePath;

            Boolean newNamePicked = false;
            // A return without a path, or a Save As, asks for a target file; cancelling returns
            // false.
            if (String.IsNullOrEmpty(targetFilePath) || args.SaveAs)
            {
                newNamePicked = true;

                // 2010 extensions development artifact...should be able to go away
                try
                {
                    // Before the dialog the return is persisted with an empty target path; a
                    // ServiceOperationException there is logged and the dialog still appears.
                    PersistTaxReturnProjectContext context = new PersistTaxReturnProjectContext(ActiveTaxReturn, String.Empty);
                    myTaxService.PersistTaxReturnProject(context);
                }
                catch (Intuit.Dalvevik.Quaroria.Service.ServiceOperationException soEx)
                {
                    Logger.Instance().Error("Attempting to PreSave before Save As", soEx);
                }
                // 2010 ends

                SaveFileDialog save = InitializeSaveFileDialog(saveTaxFileFormat);
                // Suggests the caller's target name, or DefaultFileName when none was given.
                save.FileName = String.IsNullOrEmpty(args.TargetFileName) ? DefaultFileName() : args.TargetFileName;

                var dialogProxy = new Map.UI.WinForm.CommonDialogPromptProxy(save);
                Object result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, dialogProxy, new EventArgs());
                if (result != null && (DialogResult)result == DialogResult.OK)
                {
                    targetFilePath = save.FileName;
                }
                else
                {
                    return false;
                }
            }

            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler --> TargetFilePath: " + targetFilePath ?? String.Empty);


            // Marks that the single retry after a file lock was used; it is also sent with the
            // FileIOSave metric.
            bool isRetryInBinary = false;
            
            while (true)
            {
                // Right now we are not attempting to save as Tax Container (Enhanced) or TaxML
                // if we cannot save in Tax Container format. It fails. But I am writing code like this for future flexibility
                try
                {
                    ShowProgress(UserPrompts.ProgressSavingReturn);

                    // A new context is built on each pass with the current target path.
                    PersistTaxReturnProjectContext context = new PersistTaxReturnProjectContext(ActiveTaxReturn, targetFilePath);
                    context.IsSaveNewReturnOrSaveAs = newNamePicked;
                    // A Save As to a different path resets both timing fields and the timer and
                    // gives the return a new UUID; saving to the same path keeps them.
                    if (args.SaveAs && !string.IsNullOrEmpty(sourceFilePath) && sourceFilePath != targetFilePath)
                    {
                        //bug 837-3739 When the tax return was a completed return and we did a save as, the schema wasn't creating
                        //a new UUID. The schema version check was okay and the only thing wrong was the completeness of the return and the uuid. Let's reset
                        //the time counter to get the correct active time.
                        ResetActiveTimeAndPrepTime();
                        // bugid 837-3739 make sure we set a new UUID...per IRS specs.
                        IRSSchemaHandler.UpdateUUIDOnSaveAs();
                    }

                    // Both persistence paths return the project that becomes ActiveTaxReturn.
                    if (saveTaxFileFormat == TaxFileFormat.TaxContainer)
                    {
                        Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler.StartingSaveInTaxContainer");
                        this.ActiveTaxReturn = this.taxContainerPersistenceService.PersistTaxReturnProject(context);
                        Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler.CompletedSaveInTaxContainer");
                    }
                    else
                    {
                        Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler.StartingSaveInBinary");
                        context.IsTaxMLFile = args.IsTaxMLReturn;
                        this.ActiveTaxReturn = myTaxService.PersistTaxReturnProject(context);
                        Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler.CompletedSaveInBinary");
                    }

                    // myClosing is true only while TaxReturnClosingHandler runs its save prompt; a
                    // null result then returns true with no saved events, directory update or
                    // metrics.
                    if (this.myClosing && this.ActiveTaxReturn == null)
                    {
                        // We saved and didn't pick GoHome so we shouldn't redisplay
                        return true;
                    }

                    // if GoHome was picked we will show the Home Screen

                    this.TaxReturnSaved(this, new TaxReturnSavedEventArgs(ActiveTaxReturn));

                    // At this point TaxDataModel + Extensions portions 2 separated.
                    // So the responsibility of updating Recently Used Files used to be done in TaxDataModelService
                    // and is moved here.
                    // Publish Save event for any extensions, passing on the opened file.
                    Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.EventMediator.Publish(
                        ServiceEvents.TaxReturnSaved, this,
                        new SaveTaxReturnDocumentEventArgs()
                        {
                            TaxReturn = ActiveTaxReturn,
                            SaveAs = args.SaveAs
                        });


                    // DefaultDirectory follows the saved file's folder.
                    DefaultDirectory = context.PersistenceName;
                    CloseProgress();

                    // The FileIOSave metric carries the elapsed save time, the format and whether
                    // the lock retry was used.
                    SendMetricsForFileIOSave(PerformanceTracking.Stop("Save Tax Return"), saveTaxFileFormat, isRetryInBinary);
                    break;
                }
                catch (PersistenceException persistenceException)
                {
                    Logger.Instance().Error(persistenceException);

                    // The first file-lock error retries after writing a temporary recovery copy
                    // and waiting 3000 ms; a second lock error falls through to the alert.
                    if (persistenceException.ContainerExceptionErrorCode == ContainerErrorCodes.ContainerSaveFileLockError && !isRetryInBinary)
                    {
                        // retry the save silently
                        Logger.Instance().Info("FileIO.TaxReturnUseCaseController.SaveTaxReturnHandler.PersistenceException.Retry");
                        this.SendMetricsForFileIORetry(saveTaxFileFormat);
                        isRetryInBinary = true;

                        /**
                           2017 SWAT 296165 Duplicating copies of file due to failed save with exception
                           Since SaveAs case calls PreSave that creates a duplicate file, resulting in a duplicate file seen as in
                           SWAT 297000-296165 and in SWAT 296113.
                           To avoid the creation of duplicate files on each retry just temporarly save the TargetFile in the Source file.
                        */
                        this.SaveTempLegacyFileToReleaseFileHandleForOpenedLegacyTaxFile();
                        System.Threading.Thread.Sleep(3000);
                        continue;
                    }

                    // Other container errors become alerts through CreateAlertEventArgsForSave.
                    // Only the generic save code passes IsValidErrorCodeForAutoFailOver and adds a
                    // background report and metric.
                    AlertEventArgs eventArgs = this.CreateAlertEventArgsForSave(persistenceException.ContainerExceptionErrorCode);
                    if (IsValidErrorCodeForAutoFailOver(eventArgs.LegacyError))
                    {
                        SendMetricsForTaxContainerFailOver("FileIOAutoFailOverSave");
                        Dictionary<string, string> reportProperties = new Dictionary<string, string>()
                        {
                            {"BackgroundException", Boolean.TrueString },
                            {"Feature", "TaxContainer" },
                            {"Operation", "Save" },
                            {"HResult",GetHResultFromException( persistenceException ) }
                        };

                        long reportCode = ProblemReporterService.Instance.SendReportInBackground(
                             this,
                             persistenceException,
                             "TaxContainer",
                             reportProperties,
                             false);

                        SendMetricsForException(persistenceException, "TaxContainerFileSaveException", reportCode);
                    }
                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, eventArgs);
                    return false;
                }
                catch (ServiceOperationException serviceOpEx)
                {
                    Logger.Instance().Error(serviceOpEx);

                    AlertEventArgs eventArgs = new AlertEventArgs(UserPrompts.FailSaveReturnUnkownReason, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    eventArgs.LegacyError = serviceOpEx.LegacyCode;

                    StringBuilder finalPrompt = new StringBuilder();
                    finalPrompt.AppendFormat("{0}{1}{2}", UserPrompts.SaveFailed, Environment.NewLine, Environment.NewLine);

                    // The prompt is SaveFailed, a blank line, then the reason. A null temporary
                    // file also sends a background problem report.
                    switch ((ExceptonCodes)serviceOpEx.Code)
                    {
                        case ExceptonCodes.ReadOnly:
                            finalPrompt.AppendFormat("{0}", UserPrompts.SaveReadOnlyFile);
                            break;
                        case ExceptonCodes.Full:
                            finalPrompt.AppendFormat("{0}", UserPrompts.SaveDiskFull);
                            break;
                        case ExceptonCodes.TemporaryFileSavedIsNull:
                            finalPrompt.AppendFormat("{0}", UserPrompts.NullFileWhileSave);
                            Logger.Instance().Error("Encountered NULL File during while saving file");

                            Dictionary<string, string> reportProperties = new Dictionary<string, string>()
                            {
                                {"BackgroundException", Boolean.TrueString },
                                {"Feature", "Save" },
                                {"HResult", GetHResultFromException(serviceOpEx) }
                            };

                            ProblemReporterService.Instance.SendReportInBackground(
                                 this,
                                 serviceOpEx,
                                 "Save",
                                 reportProperties,
                                 false);

                            break;

                        default:
                            finalPrompt.AppendFormat("{0}", UserPrompts.FailSaveReturnUnkownReason);
                            break;
                    }

                    eventArgs.Prompt = finalPrompt.ToString();

                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, eventArgs);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads HResult through reflection, including non-public properties, and returns it as a
        /// string; returns "0" when no such property is found or reading fails.
        /// </summary>
        private string GetHResultFromException(Exception ex)
        {
            string hResult = "0";

            try
            {
                PropertyInfo propertyInfo = ex.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                    .Where(z => z.Name.Equals("HResult")).FirstOrDefault();

                if (propertyInfo != null)
                {
                    hResult = Convert.ToString( propertyInfo.GetValue(ex, null));
                }
            }
            catch(Exception e)
            {
                Logger.Instance().Error(e);
            }

            return hResult;
        }

        /// <summary>
        /// Maps a container save error to a prompt and LegacyError. Every case sets a code, and
        /// unmatched errors get ErrorCodeForTaxContainerSaveException; a lock error also sends its
        /// own metric.
        /// </summary>
        private AlertEventArgs CreateAlertEventArgsForSave(ContainerErrorCodes containerErrorCodes)
        {
            var prompt = UserPrompts.TaxContainerSaveErrorTryAgain;
            var errorCode = 0;

            switch (containerErrorCodes)
            {
                case ContainerErrorCodes.DirectoryNotFoundError:
                    prompt = UserPrompts.TaxContainerSaveDirectoryNotFoundMessage;
                    errorCode = ErrorCodeForTaxContainerDirectoryNotFoundException;
                    break;
                case ContainerErrorCodes.FileNotFoundError:
                    prompt = UserPrompts.TaxContainerSaveDirectoryNotFoundMessage;
                    errorCode = ErrorCodeForTaxContainerFileNotFoundException;
                    break;
                case ContainerErrorCodes.ContainerSaveGenericFileIOError:
                    prompt = UserPrompts.TaxContainerSaveDirectoryNotFoundMessage;
                    errorCode = ErrorCodeForTaxContainerSaveGenericFileIOException;
                    break;
                case ContainerErrorCodes.ContainerSaveErrorDiskNoSpace:
                    prompt = UserPrompts.SaveFailed + Environment.NewLine + Environment.NewLine + UserPrompts.SaveDiskFull;
                    errorCode = ErrorCodeForTaxContainerSaveDiskNoSpaceException;
                    break;
                case ContainerErrorCodes.AccessDenied:
                    prompt =  UserPrompts.SaveReadOnlyFile;
                    errorCode = ErrorCodeForTaxContainerUnauthorizedException;
                    break;
                case ContainerErrorCodes.ContainerSaveFileLockError:
                    this.SendMetricsForException("TaxContainerFileSaveLockException");
                    prompt = UserPrompts.TaxContainerSaveFileLockMessage;
                    errorCode = ErrorCodeForTaxContainerSaveFileLockException;
                    break;
                case ContainerErrorCodes.CorruptContainer:
                    prompt = UserPrompts.TaxContainerSaveFileDiskCorruptMessage;
                    errorCode = ErrorCodeForTaxContainerSaveFileDiskCorruptException;
                    break;
                default:
                    errorCode = ErrorCodeForTaxContainerSaveException;
                    break;
            }

            return new AlertEventArgs(prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning)
            {
                LegacyError = errorCode,
            };
        }

        /// <summary>
        /// Returns false for the listed open and save codes and true for any other value, including
        /// the generic open and save codes; for example, 102345 passes and 102346 does not.
        /// </summary>
        private bool IsValidErrorCodeForAutoFailOver(int errorCode)
        {
            bool isValidErrorCode = true;
            
            switch (errorCode)
            {
                case ErrorCodeForTaxContainerOpenInvalidFileExtensionException:
                case ErrorCodeForTaxContainerOpenInvalidXSDException:
                case ErrorCodeForTaxContainerFileNotFoundException:
                case ErrorCodeForTaxContainerOpenInvalidMACResourceFile:
                case ErrorCodeForTaxContainerDirectoryNotFoundException: // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
                case ErrorCodeForTaxContainerSaveDiskNoSpaceException: // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
                case ErrorCodeForTaxContainerUnauthorizedException: // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
                case ErrorCodeForTaxContainerSaveGenericFileIOException: // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
                case ErrorCodeForTaxContainerSaveFileLockException: // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over
                case ErrorCodeForTaxContainerSaveFileDiskCorruptException: // This exception will not ever be hit as part of the autoFailOver process since it is not a valid error code to auto fail over   
                    isValidErrorCode = false;
                    break;
            }

            return isValidErrorCode;
        }
        /// <summary>
        /// False when the permission check throws a SystemException or returns a message; a message
        /// is also shown as a warning alert.
        /// </summary>
        private bool DefaultDirectoryHasPermissions()
        {
            bool returnVal = true;

            string message = String.Empty;
            try
            {
                message = FolderPermissions.EnsureFolderPermissions(DefaultDirectory);
            }
            catch (SystemException se)
            {
                Logger.Instance().Error(String.Format("SaveTaxReturnHandler can't ensure folder permissions for default directory %1", DefaultDirectory), se);
                returnVal = false;
            }

            if (!String.IsNullOrEmpty(message))
            {
                AlertEventArgs args = new AlertEventArgs(message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                args.LegacyError = 113;
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, args);

                returnVal = false;
            }

            return returnVal;
        }

        /// <summary>
        /// Falls back to the Personal folder when DefaultDirectory fails the permission check.
        /// Legacy and container formats share the return extension and TaxML uses its own; any
        /// other format leaves the filter and extension unset.
        /// </summary>
        private SaveFileDialog InitializeSaveFileDialog(TaxFileFormat fileFormat)
        {
            bool defaultDirectoryHasPermissions = DefaultDirectoryHasPermissions();

            SaveFileDialog save = new SaveFileDialog();
            save.SupportMultiDottedExtensions = true;
            save.InitialDirectory = defaultDirectoryHasPermissions ? DefaultDirectory : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            save.Title = UserPrompts.SaveDialogTitle;
            save.ValidateNames = true;
            switch (fileFormat)
            {
                case TaxFileFormat.LegacyTaxFile:
                case TaxFileFormat.TaxContainer:
                    save.DefaultExt = DefaultExtension;
                    save.Filter = SaveDialogFilter;
                    break;
                case TaxFileFormat.TaxML:
                    save.DefaultExt = DefaultTaxMlExtension;
                    save.Filter = SaveTaxMLDialogFilter;
                    break;
            }
            return save;
        }

        /// <summary>
        /// When the arguments carry a project, the diagnostic file is named from DefaultFileName in
        /// DefaultDirectory; otherwise the user picks a saved file and the name comes from it. Both
        /// names end with DefaultSanitizedExtension. A cancelled pick returns false, and a
        /// ServiceOperationException from the diagnostic service shows the generic save failure.
        /// </summary>
        internal object SaveSanitizedTaxReturnHandler(object sender, EventArgs ea)
        {
            PersistTaxReturnProjectContext diaggnosticContext = null;
            if (ea == null)
            {
                throw new ArgumentNullException("ea");
            }

            SaveTaxReturnEventArgs args = ea as SaveTaxReturnEventArgs;
            if (!(ea is SaveTaxReturnEventArgs))
            {
                throw new ArgumentNullException("ea");
            }

            if (args.TaxReturn != null)
            {
                // For a default name "R", this builds DefaultDirectory, a backslash, the
                // DefaultSanitizedFileName pattern applied to "R", and ".diag2018".
                string defaultDiagnosticFileName = DefaultDirectory + "\\" + String.Format(UserPrompts.DefaultSanitizedFileName, Path.GetFileNameWithoutExtension(DefaultFileName())) + "." + DefaultSanitizedExtension;
                diaggnosticContext = new PersistTaxReturnProjectContext(ActiveTaxReturn, defaultDiagnosticFileName);
            }
            else
            {
                string srcfile = ChooseSavedTaxFile();
                if (srcfile == null)
                {
                    return false;
                }
                string destfile = DefaultDirectory + "\\" + String.Format(UserPrompts.DefaultSanitizedFileName, Path.GetFileNameWithoutExtension(srcfile)) + "." + DefaultSanitizedExtension;
                diaggnosticContext = new PersistTaxReturnProjectContext(myTaxService.ActiveRuntime, srcfile, destfile);
            }

            try
            {
                // The diagnostic service must be registered, because Resolve is used here rather
                // than TryResolve.
                Map.Factory.Ioc.Resolve<IDiagnosticService>().showDialogForDiagnosticFeature(diaggnosticContext);
            }
            catch (ServiceOperationException serviceOpEx)
            {
                Logger.Instance().Error(serviceOpEx);

                AlertEventArgs eventArgs = new AlertEventArgs(UserPrompts.FailSaveReturnUnkownReason, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, eventArgs);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the chosen path only when the dialog result is OK; a null result or any other
        /// button gives null.
        /// </summary>
        internal string ChooseSavedTaxFile()
        {
            OpenFileDialog open = new OpenFileDialog();
            open.InitialDirectory = DefaultDirectory;
            open.DefaultExt = DefaultExtension;
            open.Filter = SaveDialogFilter;
            open.Title = UserPrompts.OpenDialogTitle;
            open.SupportMultiDottedExtensions = true;
            open.ValidateNames = true;

            var dialogProxy = new Map.UI.WinForm.CommonDialogPromptProxy(open);
            var Object = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, dialogProxy, new EventArgs());
            if (Object != null)
            {
                DialogResult dialogResult = (DialogResult)Object;
                if (DialogResult.OK == dialogResult)
                {
                    return open.FileName;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the save prompt unless the arguments ask to skip it, with myClosing set for its
        /// duration. Returns false when the user cancels and null otherwise;
        /// CloseCurrentTaxReturnHandler and OkToExitApplication treat null as permission to close.
        /// </summary>
        private object TaxReturnClosingHandler(object sender, EventArgs ea)
        {
            TaxReturnClosingEventArgs closeTaxReturnEventArgs = ea as TaxReturnClosingEventArgs;
            Boolean forceClose = false;

            if (closeTaxReturnEventArgs != null && closeTaxReturnEventArgs.CloseWithoutPromptingForSave)
            {
                forceClose = true;
            }

            myClosing = true;

            if (this.ActiveTaxReturn != null && !forceClose && !PromptAndSaveTaxReturn())
            {
                myClosing = false;
                return false;
            }
            myClosing = false;

            return null;
        }

        /// <summary>
        /// This method prompts the user when the tax return is closing, to ask if user wants to save before letting the 
        /// tax return close or cancel. If the user says 'YES', the tax return is saved, else just the tax return is closed.
        /// </summary>
        /// <returns>
        /// If user presses Cancel, it returns false. In all other cases (except exception while saving) it returns 
        /// true
        /// </returns>
        private bool PromptAndSaveTaxReturn()
        {
            bool returnValue;
            // If the service no longer holds any project, the stale ActiveTaxReturn is dropped and
            // false is returned without a prompt. Otherwise the e-file check runs first, and the
            // save prompt only if that check allows it.
            if (this.ActiveTaxReturn != null && this.myTaxService.ActiveTaxReturnProject == null)
            {
                // Fix for Bug TAX6DT-18680: TaxDataModelServiceOperationException soon as the smartquery completes.
                this.ActiveTaxReturn = null;
            }
            else if (PromptEFNotFinished())
            {
                returnValue = PromptAndSaveTaxReturn_Normal();
                return returnValue;
            }
            return false;
        }

        /// <summary>
        /// Returns true at once when the service holds this same project and it is not dirty.
        /// Otherwise Yes saves and returns the save result, No returns true, and Cancel or a
        /// missing result returns false.
        /// </summary>
        private bool PromptAndSaveTaxReturn_Normal()
        {
            //switching mode without pop-up
            if (this.ActiveTaxReturn != null)
            {
                TaxReturnProject activeTaxReturnProject = this.myTaxService.ActiveTaxReturnProject;
                if (activeTaxReturnProject != null && activeTaxReturnProject.Equals(this.ActiveTaxReturn) && activeTaxReturnProject.Dirty == false)
                {
                    return true;
                }

                AlertEventArgs alertArgs = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, new AlertEventArgs(UserPrompts.SaveFile, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) as AlertEventArgs;

                if (alertArgs != null)
                {
                    switch (alertArgs.Result)
                    {
                        case DialogResult.Yes:
                            // The save's result decides whether the caller goes on.
                            return (bool)this.SaveTaxReturnHandler(this, new SaveTaxReturnEventArgs());
                        case DialogResult.No:
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Warns about unfinished e-filing before closing. A federal status that is not e-filed
        /// marks the federal part incomplete. A state status without IsPaidIncluded counts toward
        /// totalStates, and is incomplete when EFiledPaid but not EFiled. With no incomplete state
        /// and the same active project, it returns true without a prompt. Otherwise an OK/Cancel
        /// prompt chooses its text from the federal flag and whether totalStates is 1; Cancel
        /// returns false and anything else true.
        /// </summary>
        private bool PromptEFNotFinished()
        {
            if (this.ActiveTaxReturn != null)
            {
                TaxReturnProject activeTaxReturnProject = this.myTaxService.ActiveTaxReturnProject;
                IList<ReturnStatus> returnStatusList = this.myTaxService.GetReturnStatuses(new TaxReturnProjectContext(this.ActiveTaxReturn));
                bool isFederalIncompleteTurboTaxonline = false;
                int isStatesIncompleteCount = 0;
                int totalStates = 0;
                foreach (ReturnStatus returnStatus in returnStatusList)
                {
                    if (returnStatus.Template.AgencyScope == GroupTemplate.AgencyScopeType.Federal && !isFederalIncompleteTurboTaxonline)
                    {
                        isFederalIncompleteTurboTaxonline = !returnStatus.EFiled ? true : false;
                    }
                    if (returnStatus.Template.AgencyScope != GroupTemplate.AgencyScopeType.Federal && !returnStatus.IsPaidIncluded)
                    {
                        totalStates++;
                        isStatesIncompleteCount += !returnStatus.EFiled && returnStatus.EFiledPaid ? 1 : 0;
                    }
                }
                if (activeTaxReturnProject != null && activeTaxReturnProject.Equals(this.ActiveTaxReturn) && isStatesIncompleteCount == 0)
                {
                    return true;
                }
                string alertMessage = string.Empty;
                if (isFederalIncompleteTurboTaxonline)
                {
                    alertMessage = UserPrompts.EFIncompleteFedandState;
                }
                else
                {
                    alertMessage = totalStates == 1 ? UserPrompts.EFIncompleteState : UserPrompts.EFIncompleteStates;
                }

                AlertEventArgs EFCloseEventArgs = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, new AlertEventArgs(alertMessage, MessageBoxButtons.OKCancel, MessageBoxIcon.Question)) as AlertEventArgs;

                if (EFCloseEventArgs != null)
                {
                    switch (EFCloseEventArgs.Result)
                    {
                        case DialogResult.OK:
                            return true;
                        case DialogResult.Cancel:
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Exit runs the closing command; a null result means closing was allowed, so the closed
        /// command is published with TaxReturnClosedEventArgs(true). The closing result is returned
        /// as the answer to the exit request.
        /// </summary>
        private object OkToExitApplication(object sender, EventArgs args)
        {
            Object commandResult = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.TaxReturnClosing, this, new TaxReturnClosingEventArgs());
            if (commandResult == null)
            {
                UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.TaxReturnClosed", this, new TaxReturnClosedEventArgs(true));
            }
            return commandResult;
        }

        /// <summary>
        /// Closes the current tax return.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Ignored.</param>
        /// <returns>true if successful, otherwise false.</returns>
        private object CloseTaxReturnHandler(object sender, EventArgs e)
        {
            Logger.Instance().Info("FileIO.TaxReturnUseCaseController.CloseTaxReturnHandler");

            // The closed-event arguments carry the project being closed, before it is deleted
            // below.
            TaxReturnClosedEventArgs closeTaxReturnEventArgs = e as TaxReturnClosedEventArgs;
            if (closeTaxReturnEventArgs != null)
            {
                closeTaxReturnEventArgs.TaxReturn = ActiveTaxReturn;
            }

            // Fuego services are shut down before TaxReturnClosed listeners are told.
            IFuegoService fuegoService = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IFuegoService>();
            if (fuegoService != null)
            {
                fuegoService.Shutdown();
            }
            this.TaxReturnClosed(this, closeTaxReturnEventArgs);
            Logger.Instance().Info("Force Garbage Collection, run after 1 seconds");
            // A one-second timer then runs a full collection, waits for finalizers and collects
            // again, once per close.
            if (this.garbageCollectorTimer == null)
            {
                garbageCollectorTimer = new DispatcherTimer();
                garbageCollectorTimer.Interval = new TimeSpan(0, 0, 1);
                garbageCollectorTimer.Tick += (gcSender, gcArgs) =>
                {
                    garbageCollectorTimer.Stop();
                    System.GC.Collect();

                    //finalizers for some items are being called asynchronously. We need to ensure that finalizers
                    //are also called in a timely manner so that temp files are deleted as soon as possible.
                    System.GC.WaitForPendingFinalizers();

                    //finalizers on some objects are releasing references to some stuff, that finalizers running later
                    //can clean up. This second garbage collection will clean up those finalized objects.
                    System.GC.Collect();
                };
            }

            garbageCollectorTimer.Start();

            // If we are closing a tax return with unsaved changes,
            // we don't want to wait for the user to click the save
            // prompt before clearing the tax return. We need to
            // delete these files.
            if (ActiveTaxReturn != null)
            {

                try
                {
                    myTaxService.DeleteTaxReturnProject(new TaxReturnProjectContext(ActiveTaxReturn));
                }
                catch (Intuit.Dalvevik.Quaroria.Service.ServiceOperationException soEx)
                {
                    // We want to see if the above throws any exceptions.
                    // We just want to log and keep going.
                    Logger.Instance().Error("exception thrown deleting tax return project");
                    Logger.Instance().Error(soEx);
                }

                // ActiveTaxReturn is cleared even when the deletion threw.
                ActiveTaxReturn = null;
            }

            // Deletes the temporary recovery copy written during a save-lock retry and clears its
            // path.
            if (!string.IsNullOrEmpty(this.tempFilePathUsedForReleaseBinaryFileHandle))
            {
                Logger.Instance().Info(String.Format("FileIO.TaxReturnUseCaseController.CloseTaxReturnHandler Deleting temp file {0}", this.tempFilePathUsedForReleaseBinaryFileHandle));
                ZipContainerHelper.TryDelete(this.tempFilePathUsedForReleaseBinaryFileHandle);
                this.tempFilePathUsedForReleaseBinaryFileHandle = string.Empty;
            }
                
            // Preview files, authorization tokens and container authentication state are cleared
            // last.
            SaveToPdfPrompt.CleanPreviewFiles();
            ClearAuthorizationTokens(closeTaxReturnEventArgs.IsTaxMLReturn);

            TaxContainerAuthenticationManager.Instance.ResetTaxContainerAuthenticationProperties();
            
            return null;
        }

        /// <summary>
        /// TaxML returns keep their tokens. Otherwise, if a user is signed in and cloud backup is
        /// enabled, three token scopes are signed out; any exception is logged and ignored.
        /// </summary>
        private void ClearAuthorizationTokens(bool isTaxMLReturn = false)
        {
            try
            {
                if (isTaxMLReturn)
                {
                    return;
                }

                // The CFP field persistence service is initialized before the sign-in check, and
                // again just before signing out.
                IAuthentication authentication = Intuit.Dalvevik.Map.Factory.Ioc.Resolve<IAuthentication>();
                TaxReturnDataStoreCFPFieldPersistenceService.Instance.Initialize();
                if (!string.IsNullOrEmpty(authentication.GetCurrentUserId()) && Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<ICloudStoreService>().IsBackupToCloudEnabled())
                {
                    TaxReturnDataStoreCFPFieldPersistenceService.Instance.Initialize();
                    authentication.SignOut(ScopeType.CfpShortLived, null);
                    authentication.SignOut(ScopeType.CfpLongLived, null); // Clearing the token because there could be authentication issues after Save As operation in few scenarios
                    authentication.SignOut(ScopeType.IUS, null);
                }
            }
            catch (Exception e)
            {
                Logger.Instance().Error(e);
            }
        }

        /// <summary>
        /// Add the user's MRU to the files menu
        /// </summary>
        public void UpdateRecentFilesMenuItem(IMenuItem recentFiles, bool justRemove)
        {
            // Rebuilds the recent-file entries at MergeIndex. Old siblings are removed first;
            // then, unless justRemove is set, up to four returns are inserted from the list sorted
            // by most recent use.
            if (recentFiles == null)
            {
                throw new ArgumentNullException("recentFiles");
            }

            // MergeIndex marks where the entries go, so it must be set.
            if (recentFiles.MergeIndex == -1)
            {
                throw new InvalidOperationException("menu item MergeIndex must be set");
            }

            TaxReturnPresenter tp = new TaxReturnPresenter();
            // Sorts the existing returns with the most recently used first.
            tp.ExistingReturnSortComparer = new MostRecentlyUsedExistingReturnComparer();

            IList<ReturnInfo> list = tp.GetExistingReturns();

            recentFiles.RemoveSiblings(recentFiles.MergeIndex);

            int i = 1;

            if (justRemove)
            {
                return;
            }

            foreach (ReturnInfo ri in list)
            {
                IMenuItem tmp = recentFiles.NewMenuItem();
                tmp.MergeIndex = recentFiles.MergeIndex;
                // The ampersand makes the number the menu access key, so the first entry reads "&1
                // " plus its display name; Tag keeps the file name for OpenRecentFile.
                tmp.Text = "&" + (i).ToString() + " " + ri.DisplayName;
                tmp.RegisterClick(new EventHandler(this.OpenRecentFile));
                tmp.Tag = ri.FileName;
                recentFiles.InsertMenuItem(recentFiles.MergeIndex, tmp);

                i++;
                // i starts at 1 and the loop stops once it passes 4, so at most four entries are
                // added.
                if (i > 4)
                {
                    break;
                }
            }

            // An empty list shows one disabled placeholder entry.
            if (list.Count == 0)
            {
                IMenuItem tmp = recentFiles.NewMenuItem();
                tmp.MergeIndex = recentFiles.MergeIndex;
                tmp.Enabled = false;
                tmp.Text = UserPrompts.RecentFileMenuText;
                recentFiles.InsertMenuItem(recentFiles.MergeIndex, tmp);
            }
        }

        /// <summary>
        /// Both print handlers need a registered print manager and return false without one.
        /// </summary>
        public object PrintTaxReturnHandler(object sender, EventArgs e)
        {
            var printManager = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IPrintManager>();
            if (printManager != null)
            {
                // Both open with RecordsAllCalcs selected; the PDF handler shows the save window
                // instead of the print window.
                printManager.ShowPrintWindow(Service.Print.PrintSelections.RecordsAllCalcs);
                return true;
            }
            return false;
        }

        public object SaveTaxReturnPDFHandler(object sender, EventArgs e)
        {
            var printManager = Intuit.Dalvevik.Map.Factory.Ioc.TryResolve<IPrintManager>();
            if (printManager != null)
            {
                printManager.ShowSaveWindow(Service.Print.PrintSelections.RecordsAllCalcs);
                return true;
            }
            return false;
        }


        /// <summary>
        /// can the state be removed from the payment end of the interview
        /// </summary>
        /// <returns>bool</returns>
        public bool CanRemoveGroupCopy()
        {
            bool returnVal = false;

            if (this.ActiveTaxReturn != null)
            {
                GroupTemplate.AgencyScopeType agencyScope = new GroupCopyViewModel(this.ActiveTaxReturn).CopyAgencyScope;

                // CopyAgencyScope is a flag value, so either the State bit or the City bit allows
                // removal.
                if ((agencyScope & GroupTemplate.AgencyScopeType.State) == GroupTemplate.AgencyScopeType.State)
                {
                    returnVal = true;
                }
                if ((agencyScope & GroupTemplate.AgencyScopeType.City) == GroupTemplate.AgencyScopeType.City)
                {
                    returnVal = true;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// get the onscreen prompt based on the number and type of copied forms
        /// that will be removed 
        /// </summary>
        /// <returns>string</returns>
        public string RemoveGroupCopyPrompt()
        {
            string alertMessage = UserPrompts.RemoveState;

            if (this.ActiveTaxReturn != null)
            {
                GroupTemplate.AgencyScopeType agencyScope = new GroupCopyViewModel(this.ActiveTaxReturn).CopyAgencyScope;
                // The City bit switches the prompt to the state-and-city text.
                if ((agencyScope & GroupTemplate.AgencyScopeType.City) == GroupTemplate.AgencyScopeType.City)
                {
                    alertMessage = UserPrompts.RemoveStateCity;
                }
            }
            return alertMessage;
        }

        /// <summary>
        /// Open a file from the recent files list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OpenRecentFile(object sender, EventArgs args)
        {
            
            // The clicked item's Tag holds the file name set in UpdateRecentFilesMenuItem; going
            // through OpenTaxReturnHandler keeps the wait for the runtime.
            IMenuItem m = new ToolStripMenuItemProxy( sender );

            this.OpenTaxReturnHandler(this, new OpenTaxReturnEventArgs(m.Tag as string));
            return;
        }

        /// <summary>
        /// Check if any Params that FORMS needs to start is locked
        /// </summary>
        /// <returns></returns>
        private bool IsFormsRelatedPathsValid()
        {
            // Valid when the product configuration check finds no problem.
            if (!AnyLockedFileProblem(ConfigConst.ProductConfiguration))
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Checks a configuration for problems that would stop forms from loading; when it finds
        /// one, it shows an alert and sends a problem report. For the product configuration, a
        /// missing FormPath1 or CachePath is always a problem, and the message names the locking
        /// process if there is one, else the missing key and file location. For the Wnta
        /// configuration, lockers are looked up only when FilterGroupTemplate is empty, and there
        /// is a problem only if one is found. Any other name returns false.
        /// </summary>
        private bool AnyLockedFileProblem(String configFile)
        {
            if (String.IsNullOrEmpty(configFile))
            {
                return false;
            }

            bool isLockedFileProblem = false;
            string message = string.Empty;
            string lockedInfo = string.Empty;
            string messageForProblemReport = string.Empty;
            List<System.Diagnostics.Process> lockList = null;

            LockProcessFinder locker = new LockProcessFinder();

            if (configFile.Equals(ConfigConst.ProductConfiguration))
            {
                IBaseConfiguration config = ConfigManager.GetConfiguration(ConfigConst.ProductConfiguration);

                string form = ((IBaseImmutableConfiguration)config).GetString("EngineOptions.FormPath1", String.Empty);
                string cache = ((IBaseImmutableConfiguration)config).GetString("EngineOptions.CachePath", String.Empty);

                if (String.IsNullOrEmpty(form) || String.IsNullOrEmpty(cache))
                {
                    // A manual progress is shown while lock owners are searched and closed right
                    // after.
                    var progressEventArgs = new ProgressEventArgs("", "Please Wait...");
                    progressEventArgs.Manual = true;
                    ServiceMediator.EventMediator.Publish(ServiceEvents.Progress, this, progressEventArgs);

                    // XmlFilePathProperty is the configuration file path searched for locking
                    // processes.
                    lockList = locker.GetProcessesLockingFile(config.XmlFilePathProperty);
                    if (lockList != null && lockList.Count > 0)
                    {
                        lockedInfo = GetLockedFileMessage(lockList);
                        message = "TurboTax cannot load the installed tax forms. We cannot read the perwin.ini file because it is locked by another program.\n\n" + lockedInfo;
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(form))
                        {
                            message = "TurboTax cannot load the installed tax forms. There may be a permission issue on the perwin.ini file.  We cannot read a value for key EngineOptions.FormPath1.\n\n";
                        }
                        else
                        {
                            message = "TurboTax cannot load the installed tax forms. There may be a permission issue on the perwin.ini file.  We cannot read a value for key EngineOptions.CachePath.\n\n";
                        }

                        message = message + "File location:\n" + config.XmlFilePathProperty;
                    }

                    // In the product configuration branch every problem found sets the report
                    // message, so a problem report always follows.
                    messageForProblemReport = kLockedProductConfigurationFileMessage;
                    isLockedFileProblem = true;

                    ServiceMediator.EventMediator.Publish(ServiceEvents.Progress, this, new ProgressEventArgs());
                }
            }
            else if (configFile.Equals(ConfigConst.WntaConfiguration))
            {
                IBaseConfiguration config = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration);
                string filterGroupTemplate = ((IBaseImmutableConfiguration)config).GetString("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.FilterGroupTemplate", String.Empty);

                if (String.IsNullOrEmpty(filterGroupTemplate))
                {
                    var progressEventArgs = new ProgressEventArgs("", "Please Wait...");
                    progressEventArgs.Manual = true;
                    ServiceMediator.EventMediator.Publish(ServiceEvents.Progress, this, progressEventArgs);

                    lockList = locker.GetProcessesLockingFile(config.XmlFilePathProperty);
                    ServiceMediator.EventMediator.Publish(ServiceEvents.Progress, this, new ProgressEventArgs());
                }

                // A locker with an empty description still counts as a problem, but then no alert
                // or report is sent.
                if (lockList != null && lockList.Count > 0)
                {
                    lockedInfo = GetLockedFileMessage(lockList);
                    if (!String.IsNullOrEmpty(lockedInfo))
                    {
                        message = kLockedWntaConfigurationFileMessage + "\n\n" + lockedInfo;
                        messageForProblemReport = kLockedWntaConfigurationFileMessageForProblemReporter;
                    }
                    isLockedFileProblem = true;
                }
            }

            if (isLockedFileProblem)
            {
                Logger.Instance().Error("Locked File Problem: " + configFile);
                if (!string.IsNullOrEmpty(message))
                {
                    Logger.Instance().Error(message);

                    AlertEventArgs alert = new AlertEventArgs(message);
                    alert.Caption = "TurboTax";
                    alert.Icon = MessageBoxIcon.Stop;
                    alert.Buttons = MessageBoxButtons.OK;
                    // The legacy code differs only by whether lock details were found.
                    alert.LegacyError = string.IsNullOrEmpty(lockedInfo) ? 10366 : 10522;

                    // The alert is wrapped in an AlertDialog proxy that is published as the
                    // sender.
                    var dialogProxy = new Map.UI.Wpf.WpfDialogPromptProxy(new AlertDialog(alert));
                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, dialogProxy, alert);
                }

                if (!string.IsNullOrEmpty(messageForProblemReport))
                {
                    ProblemReporterService.Instance.ReportException(this, new ApplicationException(messageForProblemReport), messageForProblemReport);
                }
            }

            return isLockedFileProblem;
        }

        /// <summary>
        /// Describes only the first process in the list, logs it and returns it; an empty or null
        /// list gives an empty string.
        /// </summary>
        internal string GetLockedFileMessage(List<System.Diagnostics.Process> lockList)
        {
            string lockedInfo = string.Empty;
            if (lockList != null && lockList.Count > 0)
            {
                foreach (System.Diagnostics.Process locker in lockList)
                {
                    // The window title and main module path identify the locking process in the
                    // message.
                    lockedInfo = "Please shut down program --> " + locker.MainWindowTitle + " run as " + locker.MainModule.FileName + ".";
                    Logger.Instance().Error(lockedInfo);
                    break;
                }
            }

            return lockedInfo;
        }

        #region IDisposable pattern

        // Is this already disposed?
        internal bool IsDisposed
        {
            get
            {
                return this.disposed;
            }
        }

        /// <summary>
        /// Standard dispose pattern: the finalizer is suppressed once disposing has run.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Virtual disposing method
        protected virtual void Dispose(bool disposing)
        {
            // The first call unsubscribes the mediator handlers and deletes the active project
            // through the service; later calls only set disposed again.
            if (!this.disposed)
            {
                UseCaseMeditor.CommandMediator.Unsubscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.RequestExit", OkToExitApplication);
                UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.NewTaxReturn, this.NewTaxReturnHandler);
                UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.OpenTaxReturn, this.OpenTaxReturnHandler);
                UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.DeleteTaxReturn, this.DeleteTaxReturnHandler);
                UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.SaveTaxReturn, this.SaveTaxReturnHandler);
                UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.TaxReturnClosing, this.TaxReturnClosingHandler);
                UseCaseMeditor.CommandMediator.Unsubscribe("Intuit.Dalvevik.Quaroria.UseCase.Commands.TaxReturnClosed", this.CloseTaxReturnHandler);
                UseCaseMeditor.CommandMediator.Unsubscribe(UseCaseCommands.PrintTaxReturn, this.PrintTaxReturnHandler);

                Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.CommandMediator.Unsubscribe(ServiceCommands.OpenTaxReturnDocument, this.OpenTaxReturnDocumentHandler);
                Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.CommandMediator.Unsubscribe(ServiceCommands.CloseCurrentTaxReturn, this.CloseCurrentTaxReturnHandler);
                Intuit.Dalvevik.Quaroria.Kernel.ServiceMediator.CommandMediator.Unsubscribe(ServiceCommands.SaveCurrentTaxReturn, this.SaveTaxReturnServiceCommandHandler);

                // Clear up the unmanaged resources used
                if (this.ActiveTaxReturn != null)
                {
                    myTaxService.DeleteTaxReturnProject(new TaxReturnProjectContext(this.ActiveTaxReturn));
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Runs the same cleanup with disposing false when Dispose was never called.
        /// </summary>
        ~TaxReturnUseCaseController()
        {
            this.Dispose(false);
        }

        #endregion
    }


}
