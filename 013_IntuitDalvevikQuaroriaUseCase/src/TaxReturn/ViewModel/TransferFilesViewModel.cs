/*
 * Drives the screens for moving a prior-year tax return into the current return. The runtime
 * constructor loads transferable returns from a presenter into ReturnInfo. Changes to that
 * collection or to SearchState run UpdateState, which recomputes SearchResults for the bound UI.
 * Button presses arrive as string parameters through ActionCommand. Each press either sets an
 * interview result code, opens help, or starts a transfer. A transfer first obtains file
 * credentials, then either imports a PDF or hands a context to the presenter, and swaps
 * TransferContent through progress, report and report-data controls. The project-created
 * subscription made in the constructor is removed by Release.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.UI.WinForm;
using Intuit.Dalvevik.Map.UI.Wpf;
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Common;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.Authentication.Authentication.WPF;
using Intuit.Dalvevik.Quaroria.Service.EasyStep;
using Intuit.Dalvevik.Quaroria.Service.EasyStep.ElectronicFiling;
using Intuit.Dalvevik.Quaroria.Service.Help;
using Intuit.Dalvevik.Quaroria.Service.Interview;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.IRSSchema;
using Intuit.Dalvevik.Quaroria.Service.Replatforming;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal;
using UserControl = System.Windows.Controls.UserControl;

namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel
{
    /// <summary>
    /// View model bound by the transfer user controls; every screen switch goes through
    /// TransferContent rather than separate views.
    /// </summary>
    public class TransferFilesViewModel : ViewModelBase
    {
        #region Local Variables
        /// <summary>
        /// Created in the runtime constructor and read only there, to enumerate
        /// TransferableReturns; transfer, report and calculation calls below go through the
        /// TaxReturnPresenter type name instead.
        /// </summary>
        TaxReturnPresenter myTaxReturnPresenter;
        /// <summary>
        /// Backing fields for SearchState and SearchResults; the constructor writes them directly
        /// so no change notification or UpdateState runs during setup.
        /// </summary>
        SearchOperationState mySearchState;
        TaxFileSearchResults myTaxFileSearchResults;

        bool myTransferFileSelected;

        /// <summary>
        /// Set true only after a successful PDF import in TransferReturn, and reset to false by
        /// InitPDFInformation. ShowTransferProgressUserControl and TransferProgressCompleted read
        /// it to choose the PDF path.
        /// </summary>
        bool isPDFTransfer = false;
        /// <summary>
        /// Read from configuration by InitPDFInformation; it gates both the PDF import branch in
        /// TransferReturn and the PDF extension choice in GetDefaultExtension.
        /// </summary>
        bool isPDFTransferSupported = false;


        /// <summary>
        /// Labels for the file formats the screen lists; filled once in the constructor.
        /// </summary>
        ObservableCollection<string> mySupportedFileFormats;

        /// <summary>
        /// Control currently shown by the main content control; replaced by each Show... method.
        /// </summary>
        object myTransferContent;
        /// <summary>
        /// The Yes and No flags are kept as opposites by their setters, so only one of them is ever
        /// true.
        /// </summary>
        bool myTransferNoFilesYesSelection;
        bool myTransferNoFilesNoSelection;
        /// <summary>
        /// Row the user picked in the grid; UserSelectedTransferReturn transfers its FullFileName.
        /// </summary>
        TaxReturnFilterInfo myUserSelectedTransferFileFromGridView;

        #endregion

        #region Properties 2017
        public string CY4Digit
        {
            get
            {
                return "2018";
            }
        }
        /// <summary>
        /// Used to build the ".tax" plus this value extension that SendTransferYOYMetrics and
        /// GuardPYStatusUpdate compare against, and the first format label.
        /// </summary>
        public string LY4Digit
        {
            get
            {
                return "2017";
            }
        }

        /// <summary>
        /// Used only in the format labels built in the constructor.
        /// </summary>
        public string LY2Digit
        {
            get
            {
                return "17";
            }
        }

        public string LY1Digit
        {
            get
            {
                return "7";
            }
        }

        public SearchOperationState SearchState
        {
            get { return mySearchState; }
            // Assigning a new value runs UpdateState before PropertyChanged is raised, so
            // SearchResults is already consistent when bindings refresh; assigning the same value
            // does nothing.
            set
            {
                if (mySearchState != value)
                {
                    mySearchState = value;
                    OnSearchStateChanged();
                    OnPropertyChanged("SearchState");
                }
            }
        }

        public TaxFileSearchResults SearchResults
        {
            get { return myTaxFileSearchResults; }
            // This setter re-enters UpdateState, which assigns SearchResults again. The second
            // pass computes the same value, so the inequality guard ends the recursion. As a
            // result, an outside value that disagrees with the state is overwritten. For example,
            // setting FilesFound while Searching with an empty ReturnInfo ends as
            // SearchingNoFilesFound.
            set
            {
                if (myTaxFileSearchResults != value)
                {
                    myTaxFileSearchResults = value;
                    OnSearchStateChanged();
                    OnPropertyChanged("SearchResults");
                }
            }
        }

        /// <summary>
        /// Gets or sets the implicit Transfer File Selected
        /// </summary>
        /// <value>
        /// true = File Selected
        /// 
        /// </value>
        public bool TransferFileSelected
        {
            get { return myTransferFileSelected; }
            set
            {
                if (myTransferFileSelected != value)
                {
                    myTransferFileSelected = value;
                    OnPropertyChanged("TransferFileSelected");
                }
            }
        }

        public ObservableCollection<string> SupportedFileFormats
        {
            get { return mySupportedFileFormats; }
            // Raises PropertyChanged on every assignment, with no equality check.
            set
            {
                mySupportedFileFormats = value;
                OnPropertyChanged("SupportedFileFormats");
            }
        }
        #endregion

        /// <summary>
        /// Evaluates to ".t17"; SendTransferYOYMetrics compares file extensions against it without
        /// regard to case.
        /// </summary>
        string m_taxCutFileExt = String.Format("{0}{1}", ".t", "17");
        /// <summary>
        /// Evaluates to ".ta7"; also compared case-insensitively in SendTransferYOYMetrics.
        /// </summary>
        string m_taxActFileExt = String.Format("{0}{1}", ".ta", "7");



        #region Constructor/Destructor
        public TransferFilesViewModel()
        {
            // In design mode only sample format labels are set. At run time the order below
            // matters: the collections must exist before labels are added and before the
            // CollectionChanged handler is attached.
            if (!IsInDesignMode)
            {
                // initialize some stuff
                InitPDFInformation();

                // subscribe to the project created event
                UseCaseMeditor.EventMediator.Subscribe("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.TaxReturnProjectCreated",
                    TaxReturnProjectCreatedHandler);

                // Setup the data members..
                ReturnInfo = new ObservableCollection<ReturnInfo>();
                // Must be created here because the Add calls below would otherwise hit a null
                // collection.
                SupportedFileFormats = new ObservableCollection<string>();

                // setup local state data to a known state.
                mySearchState = SearchOperationState.Searching;
                // The initial state is Searching with no files found, and it stays so until
                // ReturnInfo changes or SearchState is set.
                myTaxFileSearchResults = TaxFileSearchResults.SearchingNoFilesFound;

                // Goes through the setter, so a PropertyChanged for TransferFileSelected is raised
                // even during construction.
                TransferFileSelected = false;

                // Setup UI data that is not bound to the context..
                SupportedFileFormats.Add(String.Format("TurboTax (.tax{0})", this.LY4Digit));
                // Is1040 queries the interview engine on every read; only 1040 returns list the
                // two extra formats.
                if (this.Is1040)
                {
                    SupportedFileFormats.Add(string.Format("H&R Block at Home (.t{0})", this.LY2Digit));
                    SupportedFileFormats.Add(string.Format("TaxAct (.ta{0})", this.LY1Digit));
                }

                // wire up any events from our producer destination..
                ReturnInfo.CollectionChanged += OnReturnInfoCollectionChanged;

                // Get the transferable returns
                try
                {
                    // The CollectionChanged handler is already attached, so each Add below runs
                    // UpdateState; the first added return switches SearchResults to FilesFound.
                    myTaxReturnPresenter = new TaxReturnPresenter();
                    ConfigManager.GetConfiguration(ConfigConst.ProductAttributes);

                    foreach (ReturnInfo info in myTaxReturnPresenter.TransferableReturns)
                    {
                        ReturnInfo.Add(info);
                    }
                }
                catch (Exception e)
                {
                    // Any failure while loading returns is only logged. ReturnInfo keeps whatever
                    // was added before the failure, and the screen is still shown below.
                    Logger.Instance().Error("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel.TransferFilesViewModel() - Unable to retrieve TransferableReturns.", e);
                }
                // Runs whether or not loading succeeded, so the user always gets the transfer
                // screen.
                ShowTransferFilesUserControl();
            }
            else
            {
                // Sample labels so the designer has rows to render; no services or configuration
                // are touched.
                SupportedFileFormats = new ObservableCollection<string>();
                SupportedFileFormats.Add("TurboTax (.tax2011)");
                SupportedFileFormats.Add("H&R Block at Home (.t11)");
                SupportedFileFormats.Add("TaxAct (.ta1)");
            }
        }

        /// <summary>
        /// Fires for each add, remove, replace or reset of ReturnInfo, so the search-result state
        /// follows the collection contents.
        /// </summary>
        private void OnReturnInfoCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This occurs everytime the contents of the container changes..
            // While this occurs, for the time being, we set the enum that controls the 
            // UI state here and the UI will bind to the enum.

            UpdateState();
        }

        private void OnSearchStateChanged()
        {
            UpdateState();
        }

        /// <summary>
        /// Maps SearchState and the ReturnInfo count to SearchResults. Searching with no returns
        /// gives SearchingNoFilesFound, and Ended with no returns gives SearchEndedNoFilesFound.
        /// Any nonzero count gives FilesFound. Other SearchState values leave SearchResults
        /// unchanged.
        /// </summary>
        private void UpdateState()
        {
            switch (SearchState)
            {
                case SearchOperationState.Searching:
                    if (ReturnInfo.Count == 0)
                    {
                        SearchResults = TaxFileSearchResults.SearchingNoFilesFound;
                    }
                    else
                    {
                        SearchResults = TaxFileSearchResults.FilesFound;
                    }
                    break;

                case SearchOperationState.Ended:
                    if (ReturnInfo.Count == 0)
                    {
                        SearchResults = TaxFileSearchResults.SearchEndedNoFilesFound;
                    }
                    else
                    {
                        SearchResults = TaxFileSearchResults.FilesFound;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only loads the PDF settings; it creates no collections, formats or event subscription
        /// and shows no control.
        /// </summary>
        public TransferFilesViewModel(ViewExecutionContext env)
        {
            InitPDFInformation();
        }

        /// <summary>
        /// Resets the per-transfer PDF flag and reads the support switch from the configuration,
        /// passing true as the fallback for the key.
        /// </summary>
        private void InitPDFInformation()
        {
            isPDFTransfer = false;

            // Get the PDF Configuration settings..
            IBaseConfiguration pdfConfig = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration);
            isPDFTransferSupported = pdfConfig.GetBoolean("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferPDFSupportKey", true);
        }

        ~TransferFilesViewModel()
        {
        }

        /// <summary>
        /// Removes the project-created handler that the runtime constructor subscribed, so this
        /// instance stops reacting to new projects.
        /// </summary>
        public void Release()
        {
            UseCaseMeditor.EventMediator.Unsubscribe("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.TaxReturnProjectCreated",
                    TaxReturnProjectCreatedHandler);
        }

        #endregion
        #region Nav Framework Bindings
        /// <summary>
        /// Transfer Content To Be Displayed by Main Content Control
        /// </summary>
        /// <value>UserControlExtensions</value>
        public object TransferContent
        {
            // Bound by the main content control; assigning a new control here is how every screen
            // change happens.
            get { return myTransferContent; }
            set
            {
                myTransferContent = value;
                OnPropertyChanged("TransferContent");
            }
        }
        /// <summary>
        /// Entry Points
        /// </summary>
        public string TransferUpgradeEntryPoint { get; set; }

        /// <summary>
        /// Gets or sets the Option to Transfer No Files Yes Selection
        /// </summary>
        public bool TransferNoFilesYesSelection
        {
            // Setting Yes also sets No to its opposite. No PropertyChanged is raised, so bindings
            // are not told when one flag changes the other.
            get { return myTransferNoFilesYesSelection; }
            set
            {
                myTransferNoFilesYesSelection = value;
                myTransferNoFilesNoSelection = !value;
            }
        }

        /// <summary>
        /// Gets or sets the Option to Transfer No Files No Selection
        /// </summary>
        public bool TransferNoFilesNoSelection
        {
            // Mirror of the Yes setter; for example, setting No to true makes
            // TransferNoFilesYesSelection false, and ExecuteAction then ends the step with Done.
            get { return myTransferNoFilesNoSelection; }
            set
            {
                myTransferNoFilesNoSelection = value;
                myTransferNoFilesYesSelection = !value;
            }
        }

        /// <summary>
        /// Gets the Title
        /// </summary>
        /// <value> Title
        /// </value>
        public string Title
        {
            get
            {
                // Backed by myTitle, which starts with the fixed heading built further down.
                return myTitle;
            }
            set
            {
                myTitle = value;
                OnPropertyChanged("Title");
            }
        }
        #endregion

        #region Command Properties
        /// <summary>
        /// Gets or sets the user selected prior tax return file
        /// </summary>
        /// <value>
        /// TaxReturnFilterInfo Object
        /// </value>
        public TaxReturnFilterInfo UserSelectedTransferFileFromGridView
        {
            // Raises PropertyChanged on each assignment; null means no row is selected, and
            // UserSelectedTransferReturn then does nothing.
            get { return myUserSelectedTransferFileFromGridView; }
            set
            {
                myUserSelectedTransferFileFromGridView = value;
                OnPropertyChanged("UserSelectedTransferFileFromGridView");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns found by the presenter. The constructor fills it, UpdateState counts it and
        /// IsFileTransferable matches names against it.
        /// </summary>
        public ObservableCollection<ReturnInfo> ReturnInfo { get; set; }
        #endregion
        /// <summary>
        /// Built from two fixed year strings given literally here, not from the LY4Digit and
        /// CY4Digit properties.
        /// </summary>
        string myTitle = String.Format("Transferring Your {0} Tax Info To Your {1} Tax Return", "2017", "2018");
        #region Transfer Report Properties
        /// <summary>
        /// Assigned from the presenter's transfer report in TransferProgressCompleted; its
        /// emptiness decides which report screen is shown.
        /// </summary>
        public TransferReportData ReportData { get; set; }
        string myTransferReportDataBodyText;
        public string TransferReportDataBodyText
        {
            get
            {
                return myTransferReportDataBodyText;
            }
            set
            {
                myTransferReportDataBodyText = value;
                OnPropertyChanged("TransferReportDataBodyText");
            }
        }
        #endregion

        /// <summary>
        /// Set by TaxReturnProjectCreatedHandler just before the year-over-year control is shown.
        /// </summary>
        public string TransferFilename { get; set; }
        /// <summary>
        /// Evaluated on every read by calling the interview engine with null arguments; only the
        /// exact string "kEPRC_True" counts as true. It is not cached, so TransferReturn reads it
        /// again after a transfer succeeds.
        /// </summary>
        public bool Is1099W2
        {
            get
            {
                return (EasyStepActions.Is1099W2(null, null, null) == "kEPRC_True") ? true : false;
            }
        }

        /// <summary>
        /// Same pattern as Is1099W2: a fresh engine call on each read, true only for "kEPRC_True".
        /// </summary>
        public bool Is1040
        {
            get
            {
                return EasyStepActions.Is1040() == "kEPRC_True" ? true : false;
            }
        }

        #region Command Properties
        /// <summary>
        /// Commands are created lazily on first read of their properties and then reused.
        /// </summary>
        Intuit.Dalvevik.Map.Mediator.RelayCommand<string> myActionCommand;
        Intuit.Dalvevik.Map.Mediator.RelayCommand<TaxReturnFilterInfo> myTransferReturnCommand;

        ///<summary>
        ///Gets Action Command
        ///</summary>
        public ICommand ActionCommand
        {
            get
            {
                if (myActionCommand == null)
                {
                    // The command passes its string parameter through to ExecuteAction, which
                    // matches it against the ButtonActions constants.
                    myActionCommand = new RelayCommand<string>(o => ExecuteAction(o));
                }
                return myActionCommand;
            }
        }
        /// <summary>
        /// Execute Action
        /// </summary>
        /// <param name="param">button param</param>
        private void ExecuteAction(string param)
        {
            if (Logger.Instance().IsTraceEnabled())
            {
                Logger.Instance().Trace(String.Format("{0}{1}", "Execute Action: ", param));
            }

            // Dispatches on the button parameter. The Back buttons end the step with Back. The
            // Continue and Skip buttons stop scanning and end with Done. The transfer buttons
            // start a transfer, and the help buttons open topics. A parameter matching none of
            // these does nothing beyond the trace.
            IInterview interview = Ioc.Resolve<IInterview>();

            if (param == ButtonActions.TransferButtonActions.TranferNoFilesBack)
            {
                interview.SetUserControlResultCode((int)EasyStepResultCodeType.Back);
            }
            else if (param == ButtonActions.TransferButtonActions.TransferNoFilesContinue)
            {
                // With Yes chosen, the entry point is recorded as this Continue parameter, so a
                // later TransferUpgradeSuccessful does not re-run the grid transfer; with No
                // chosen, the step simply ends.
                if (this.TransferNoFilesYesSelection)
                {
                    TransferUpgradeEntryPoint = param;
                    TransferNoFilesBrowse();
                }
                else
                {
                    interview.SetUserControlResultCode((int)EasyStepResultCodeType.Done);
                }
            }
            else if (param == ButtonActions.TransferButtonActions.TransferReportBack ||
                     param == ButtonActions.TransferButtonActions.TransferFilesBack ||
                     param == ButtonActions.TransferButtonActions.TransferReportDataBack)
            {
                interview.SetUserControlResultCode((int)EasyStepResultCodeType.Back);
            }
            else if (param == ButtonActions.TransferButtonActions.TransferReportContinue ||
                     param == ButtonActions.TransferButtonActions.TransferFilesSkipTransfer ||
                     param == ButtonActions.TransferButtonActions.TransferReportDataContinue)
            {
                // The background scan is stopped before the step is reported Done.
                ITaxReturnService svc = Ioc.Resolve<ITaxReturnService>();
                svc.EndScanForTransferableReturns();
                interview.SetUserControlResultCode((int)EasyStepResultCodeType.Done);
            }
            else if (param == ButtonActions.TransferButtonActions.TransferFilesTransferReturn)
            {
                // The scan is stopped first; if no grid row is selected,
                // UserSelectedTransferReturn does nothing and the user stays on this screen.
                ITaxReturnService svc = Ioc.Resolve<ITaxReturnService>();
                svc.EndScanForTransferableReturns();
                UserSelectedTransferReturn();
            }
            else if (param == ButtonActions.TransferButtonActions.TransferFindTaxFile)
            {
                // Records the grid-transfer entry point, so TransferUpgradeSuccessful later
                // re-runs the transfer of the grid selection.
                TransferUpgradeEntryPoint = ButtonActions.TransferButtonActions.TransferFilesTransferReturn;
                BrowseAndTransferReturn();
            }
            else if (param == ButtonActions.TransferButtonActions.TransferUpgradeSuccessful)
            {
                TransferUpgradeSuccessful();
            }
            else if (param == ButtonActions.TransferButtonActions.WhatIsPDFPONHelp)
            {
                // The help buttons pass fixed topic identifiers to the help service unchanged.
                HelpService.Instance.DisplayHelp(HelpType.StaticHtmlPageHelpType, "nimport17", true);
            }
            else if (param == ButtonActions.TransferButtonActions.TransferExplainThisPONHelp)
            {
                HelpService.Instance.DisplayHelp(HelpType.StaticHtmlPageHelpType, "nimport27", true);

            }
            else if (param == ButtonActions.TransferButtonActions.UseDiffComputerExplainThisPONHelp)
            {
                HelpService.Instance.DisplayHelp(HelpType.ProgramHelpType, "401-transfer-different-computer");

            }
            else if (param == ButtonActions.TransferButtonActions.UseTTLastYearExplainThisPONHelp)
            {
                HelpService.Instance.DisplayHelp(HelpType.ProgramHelpType, "scr30553");
            }

        }

        /// <summary>
        /// Gets the transfer Return Command
        /// </summary>
        public ICommand TransferReturnCommand
        {
            get
            {
                if (myTransferReturnCommand == null)
                {
                    // The command receives a grid row directly; ExecuteTransferReturnCommand
                    // ignores null rows and otherwise takes the same credential-checking path as a
                    // browsed file.
                    myTransferReturnCommand = new RelayCommand<TaxReturnFilterInfo>(o => ExecuteTransferReturnCommand(o));
                }
                return myTransferReturnCommand;
            }
        }
        /// <summary>
        /// Execute Transfer Return Command
        /// </summary>
        /// <param name="param"></param>
        private void ExecuteTransferReturnCommand(TaxReturnFilterInfo param)
        {
            if (param == null)
            {
                return;
            }

            TransferReturn(param.FullFileName);
        }
        #endregion

        #region File Transfer Methods
        public string BrowseForFile()
        {
            // The same configured extension string serves as both DefaultExt and Filter. The
            // dialog is not shown directly: it is wrapped in a proxy and published as a
            // DialogPrompt command, and the handler's return value is taken as the dialog result.
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
            string extension = GetDefaultExtension();
            openDialog.InitialDirectory = TaxReturnUseCaseController.DefaultDirectory;
            openDialog.DefaultExt = extension;
            openDialog.Filter = extension;
            openDialog.Title = UserPrompts.OpenDialogTitle;
            openDialog.SupportMultiDottedExtensions = true;
            openDialog.ValidateNames = true;

            CommonDialogPromptProxy openDialogProxy = new CommonDialogPromptProxy(openDialog);

            // give the config user extensibility..
            object obj = UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt", openDialogProxy, new EventArgs());

            // A null result or anything other than OK gives the empty string, which
            // BrowseAndTransferReturn treats as cancel.
            if (obj != null && (System.Windows.Forms.DialogResult)obj == System.Windows.Forms.DialogResult.OK)
            {
                if (openDialog.FileName.Length > 0)
                {
                    return openDialog.FileName;
                }
            }
            return "";
        }


        /// <summary>
        /// Picks the configuration key by precedence. A 1099/W2 return uses the W2/1099 key first;
        /// otherwise the PDF key is used when PDF transfer is supported; otherwise the default key
        /// is used. Every lookup falls back to UserPrompts.DefaultTransferExtension.
        /// </summary>
        internal String GetDefaultExtension()
        {
            String extension = String.Empty;
            // Get the PDF Configuration settings..
            IBaseConfiguration config = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration);

            if (Is1099W2)
            {
                extension = config.GetString("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.W21099TransferExtension", UserPrompts.DefaultTransferExtension);
            }
            else if (isPDFTransferSupported)
            {
                extension = config.GetString("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.PDFImportScreenFileTransferExtension", UserPrompts.DefaultTransferExtension);
            }
            else
            {
                extension = config.GetString("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.DefaultTransferExtension", UserPrompts.DefaultTransferExtension);
            }

            // Config values are HTML-decoded, so an entity such as &amp; in the stored string
            // becomes a literal character before it reaches the dialog.
            extension = WebUtility.HtmlDecode(extension);

            return extension;
        }

        /// <summary>
        /// Reached from the no-files Continue button; it behaves exactly like browsing from the
        /// main screen.
        /// </summary>
        internal void TransferNoFilesBrowse()
        {
            BrowseAndTransferReturn();
        }

        /// <summary>
        /// BrowseAndTransferReturn
        /// </summary>
        public void BrowseAndTransferReturn()
        {
            // An empty path means the dialog was cancelled, so nothing is transferred.
            string file = BrowseForFile();
            if (file.Length > 0)
            {
                TransferReturn(file);
            }
        }

        /// <summary>
        /// User Selected Transfer Return
        /// </summary>
        private void UserSelectedTransferReturn()
        {
            // Uses the current grid selection; it is shared by the Transfer button and
            // TransferUpgradeSuccessful.
            if (UserSelectedTransferFileFromGridView != null)
            {
                TransferReturn(UserSelectedTransferFileFromGridView.FullFileName);
            }
        }

        /// <summary>
        /// Perform Auto Transfer.
        /// </summary>
        /// <param name="file">Source Prior Year Tax Return File (.tax11)</param>
        /// <param name="credentials">Supplied Credentials</param>
        public void PerformAutoTransfer(String file, AuthenticationCredentialsData credentials)
        {
            // Skips the credential prompt in the single-argument overload; the caller's
            // credentials go straight into the transfer context.
            TransferReturn(file, credentials);
        }

        /// <summary>
        /// Transfer Return - UI Driven
        /// </summary>
        /// <param name="file">Prior Tax Return File To Transfer</param>
        private void TransferReturn(String file)
        {
            // This is needed to update the UI 
            System.Windows.Forms.Application.DoEvents();

            // Initialize the return credentials to a state not actual sense
            AuthenticationCredentialsData credentials = new AuthenticationCredentialsData();

            // If we fail to obtain the needed credentials we need to 
            // return with a value of false, so guard on the return type
            // of TransferFileCredentials..
            if (!TransferFileCredentials(file, ref credentials))
            {
                return;
            }

            // The credentials here are either the empty object created above or those the user
            // entered in the prompt.
            TransferReturn(file, credentials);
        }

        private void TransferReturn(String file, AuthenticationCredentialsData credentials)
        {
            // Stays false on every early exit or failure; the finally block reports it in the
            // metrics.
            bool success = false;

            // Built before the try so the finally block can hand it to SendTransferYOYMetrics on
            // every path.
            TransferTaxReturnProjectContext context = new TransferTaxReturnProjectContext(Ioc.Resolve<ITaxDataModelService>().ActiveTaxReturnProject);

            try
            {
                if (Logger.Instance().IsTraceEnabled())
                {
                    Logger.Instance().Trace(String.Format("User wants to transfer file: {0}", file));
                }
                // Three conditions are required: a 1040 return, PDF support turned on and a ".pdf"
                // extension. The extension is lowercased first, so "Return.PDF" yields ".pdf" and
                // qualifies. A failed import leaves success false and the screen unchanged.
                if (this.Is1040 &&
                    isPDFTransferSupported && Path.GetExtension(file).ToLower() == ".pdf")
                {
                    // Import the Transfer PDF
                    if (Ioc.Resolve<IImportService>().ImportPDF(file))
                    {
                        // Set the states
                        // If we succeeded in importing the PDF, show the progress screen..
                        // else it would remain on the same screen to try again..
                        success = isPDFTransfer = true;
                        // isPDFTransfer is set on the line above, and the progress control reads
                        // it here, so that assignment must come first.
                        ShowTransferProgressUserControl();
                    }
                }
                else
                {
                    // default to the regular file..

                    const int maxAnsiCharValue = 128; //max value of char in ANSI character set (extended characters represented as values > 128.

                    // Rejects any path containing a character whose code is above 128. For
                    // example, 'é' (233) triggers the alert, while code 128 itself passes. The
                    // early return still runs the finally block, so a failed-transfer metric is
                    // sent.
                    if ((from c in file.ToCharArray()
                         where c > maxAnsiCharValue
                         select c).Any())
                    {
                        AlertEventArgs ptArgs = new AlertEventArgs(string.Format(UserPrompts.TransferFailedPathContainsBadCharacters, file), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.AlertPrompt", this, ptArgs);
                        return;
                    }

                    // Start the progress event indicator..
                    UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.Progress", this, new ProgressEventArgs("transfer", "Reading Your Return..."));

                    // These three fields are what the presenter's TransferReturn reads to locate,
                    // open and authenticate the prior-year file.
                    context.FileNameToTransfer = file;
                    context.TransferYearOverYear = true;
                    context.Credentials = credentials;

                    // Let the presenter do all the work of transfer..
                    success = TaxReturnPresenter.TransferReturn(context);

                    // If we succeeded in transfering the file, show the progress screen..
                    // else it would remain on the same screen to try again..
                    if (success)
                    {
                        // Stop the progress event indicator..
                        UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.Progress", this, new ProgressEventArgs());


                        // Save the location so it's where the user browsed to last time..
                        TaxReturnUseCaseController.DefaultDirectory = file;

                        // if we have successfully transferred a return, we need to see whether
                        // the transferred return is a 1099 or 2 variant.  If it is, we need to
                        // detour around the UI stuff..
                        if (Is1099W2)
                        {
                            // Detour directly to the calculation..
                            Ioc.Resolve<IInterview>().SetUserControlResultCode((int)EasyStepResultCodeType.Done);
                        }
                        else
                        {
                            // So we can move on to showing the progress user control..
                            ShowTransferProgressUserControl();
                        }

                        // The prior-year e-file status check runs only for matching ".tax" files
                        // on 1040 returns; the schema update follows after pending UI messages are
                        // pumped.
                        GuardPYStatusUpdate(file);
                        System.Windows.Forms.Application.DoEvents();
                        IRSSchemaHandler.UpdateIRSSchemaInformation();
                    }
                }
            }
            catch (ServiceOperationException e)
            {
                // Only ServiceOperationException is caught and shown to the user; any other
                // exception propagates after the finally block has run.
                Logger.Instance().Error(e);
                HandleTransferException.DisplayErrorMessage(file, UserPrompts.TransferFailed);
                return;
            }
            finally
            {
                // Runs on every exit, including the bad-character return and caught errors, so
                // each attempt is reported with its success flag.
                SendTransferYOYMetrics(file, success, context);

                // Publishing empty progress args again clears the indicator on failure paths too,
                // where the success branch's clear never ran.
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.Progress", this, new ProgressEventArgs());
            }
        }

        /// <summary>
        /// Chooses the ImportFrom entry by case-insensitive extension match: ".ta7", ".t17" or
        /// ".pdf". Only the ".t17" branch adds library, error and file-size details. A file with no
        /// extension sends nothing at all. Other extensions send just the Success entry.
        /// </summary>
        internal void SendTransferYOYMetrics(string file, bool isTransfered, TransferTaxReturnProjectContext context = null)
        {
            string extension = Path.GetExtension(file);
            if (!(string.IsNullOrEmpty(extension)))
            {
                Dictionary<string, string> TransferExtraDtls = new Dictionary<string, string>();
                if (String.Compare(extension, m_taxActFileExt, true) == 0)
                {
                    TransferExtraDtls.Add("ImportFrom", "TaxAct");
                }
                else if (String.Compare(extension, m_taxCutFileExt, true) == 0)
                {
                    TransferExtraDtls.Add("ImportFrom", "TaxCut");
                    TransferExtraDtls.Add("LibraryUsed", (context.CFIDetails != null ? context.CFIDetails.LibraryName : "Null"));
                    if (false == isTransfered)
                    {
                        TransferExtraDtls.Add("ErrorMessage", (context.CFIDetails != null ? context.CFIDetails.ErrorMessage : "NotAvailable"));
                    }

                    try
                    {
                        // FileInfo.Length throws if the file is missing; that is logged and the
                        // other entries are still sent.
                        FileInfo fileInfo = new FileInfo(file);
                        long fileSize = fileInfo.Length;
                        TransferExtraDtls.Add("SourceFileSize", fileSize.ToString());
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance().Error("Exception when attempting to read CFI file : " + file);
                        Logger.Instance().Error("\n" + ex);
                    }
                }
                else if (String.Compare(extension, ".pdf", true) == 0)
                {
                    TransferExtraDtls.Add("ImportFrom", "PDF");
                }

                // Always added, so every metric carries the outcome even when the extension
                // matched no branch.
                TransferExtraDtls.Add("Success", isTransfered ? "True" : "False");
                UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", this, new MetricsAggregatorEventArgs("ImportPriorYearReturn", TransferExtraDtls));

                // Unlike the matches above, this comparison is case-sensitive, so ".TAX" plus the
                // year skips the extra metric. The extra metric is sent with an empty payload only
                // for new customers.
                if ((isTransfered) && (extension == string.Format(".tax{0}", this.LY4Digit)))
                {
                    if (ApplicationUtils.IdentifyCustomerType() == CustomerType.NewCustomer)
                    {
                        Dictionary<string, string> LoadPriorYearData = new Dictionary<string, string>();
                        UseCaseMeditor.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", this, new MetricsAggregatorEventArgs("PY_ ReturnUser", LoadPriorYearData));
                    }
                }
            }
        }

        /// <summary>
        /// Check and Push PY Status update
        /// </summary>
        /// <param name="path">PY file path</param>
        internal void GuardPYStatusUpdate(string path)
        {
            // Case-sensitive exact match with ".tax" plus LY4Digit. The non-short-circuit &
            // evaluates Is1040, and so calls the interview engine, even when the extension does
            // not match.
            bool isPYFile = (Path.GetExtension(path) == string.Format(".tax{0}",this.LY4Digit));
            if (Is1040 & isPYFile)
            {
                GetPYStatusUpdate();
            }
        }

        /// <summary>
        /// Get PY e-file status for TTO or local records..
        /// </summary>
        internal void GetPYStatusUpdate()
        {
            // Delegates to the e-filing status helper for the prior year's status.
            ElectronicFilingStatus.GetPYEFileStatus();
        }

        /// <summary>
        /// Returns false only when the file requires credentials and the prompt returns a non-null
        /// value other than true. Every other outcome returns true: authentication not required, a
        /// null prompt result, or a missing file, which is only logged. In those cases the
        /// credentials are left as passed in.
        /// </summary>
        internal Boolean TransferFileCredentials(String transferFile, ref AuthenticationCredentialsData credentials)
        {
            Boolean ret = true;
            try
            {
                if (FileProtectionService.Instance.Authenticate(transferFile, credentials) ==
                    AuthenticationResultCode.CredentialsRequired)
                {
                    PromptForCredentialsViewModel credsViewModel =
                        new PromptForCredentialsViewModel(transferFile, credentials);
                    // The WPF credentials view is wrapped in a proxy and shown through the same
                    // DialogPrompt command used by BrowseForFile.
                    IDialogPrompt prompt = new WpfDialogPromptProxy(new PromptForCredentialsView(credsViewModel));
                    object res = UseCaseMeditor.CommandMediator.Publish("Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt", prompt,
                                                                        new EventArgs());
                    if (res != null)
                    {
                        // The result is cast to a nullable bool; only true replaces the
                        // credentials with what the user entered.
                        if (true == (bool?)res)
                        {
                            credentials = credsViewModel.Credentials;
                        }
                        else
                        {
                            // Credentials were requested and user either canceled or not authenticated..
                            ret = false;
                        }
                    }
                }
            }
            catch (FileNotFoundException e)
            {
                Logger.Instance().Error(e);
            }
            return ret;
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Method is called when the application returnEF server project is created 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">Event Args</param>
        internal void TaxReturnProjectCreatedHandler(object sender, EventArgs args)
        {
            // Reacts only when the event carries TaxReturnCreatedEventArgs with a nonempty
            // filename that matches one of the found returns; anything else is ignored.
            TaxReturnCreatedEventArgs trArgs = args as TaxReturnCreatedEventArgs;

            // If the TaxReturnProject was created from the transfer page but cannot be transferred then ignore..
            if (trArgs != null && !String.IsNullOrEmpty(trArgs.TransferFilename) && IsFileTransferable(trArgs.TransferFilename))
            {
                TransferFilename = trArgs.TransferFilename;
                ShowTransferYOYFileUserControl();
            }
        }

        /// <summary>
        /// This method will check whether the supplied .trm filename that was passed from the scanning/search service contains in the list
        /// of returns that were found by the transfer services.  If contained, this is an indication that the prior year exists..
        /// </summary>
        /// <param name="trmFilename">.trm year aggregate filename..</param>
        /// <returns></returns>
        private bool IsFileTransferable(string trmFilename)
        {
            // False when ReturnInfo is empty or the name is null or empty.
            bool retVal = false;

            if (ReturnInfo.Count > 0 && !String.IsNullOrEmpty(trmFilename))
            {
                foreach (ReturnInfo priorYearReturn in ReturnInfo)
                {
                    // Takes the text after the last backslash, then the part before its first dot.
                    // For example, "C:\Data\MyReturn.v2.trm" gives "MyReturn", which is compared
                    // case-insensitively with each DisplayName.
                    String priorYearTrmFileName = trmFilename.Split('\\').Last().Split('.').First();

                    if (priorYearReturn.DisplayName != null && priorYearReturn.DisplayName.ToLower().Equals(priorYearTrmFileName.ToLower()))
                    {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }
        #endregion


        #region Navigation Related (UI includes call only these)
        internal void ShowTransferFilesUserControl()
        {
            // Tries the control named in the configuration first and falls back to the built-in
            // WPF transfer control when that yields null.
            UserControl transferQuaroriaUserControl = GetTransferUserControl("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferFilesXamlKey", "Individual Tax Transfer Screen");

            // If we fail to hydrate the transfer file user control what gets hydrated..
            if (transferQuaroriaUserControl == null)
            {
                transferQuaroriaUserControl = new Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal.WpfTransferFilesUserControl();
            }

            TransferContent = transferQuaroriaUserControl;

            Logger.Instance().Trace("ShowTransferFilesUserControl() -- done");
        }

        /// <summary>
        /// Builds the control from the configuration key. It returns null when either configuration
        /// exception is caught or when the built object is not a UserControl. Other exceptions
        /// reach the caller.
        /// </summary>
        private UserControl GetTransferUserControl(String taxReturnConstantKey, String screenName)
        {
            UserControl retUserControl = null;

            try
            {
                retUserControl = DeclaredBuilder.ObjectFromConfig(ConfigConst.WntaConfiguration, taxReturnConstantKey) as UserControl;
            }
            catch (ConfigModuleException cme)
            {
                Logger.Instance().Error("Failed to Hydrate Transfer File User Control; reverting to " + screenName);
                Logger.Instance().Error(cme);
            }
            catch (DeclaredObjectModelException dome)
            {
                Logger.Instance().Error("Failed to Hydrate Transfer File Control; reverting to " + screenName);
                Logger.Instance().Error(dome);
            }

            return retUserControl;
        }

        internal void ShowTransferProgressUserControl()
        {
            // Null when the configured control fails to build or does not implement
            // ITaxReturnProgress; the built-in progress control is used then.
            ITaxReturnProgress transferProgressControl = GetTransferUserControl("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferProgressXamlKey", "Individual Tax Progress Screen") as ITaxReturnProgress;

            if (transferProgressControl == null)
            {
                transferProgressControl = new Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal.WpfTransferProgressUserControl();
            }

            // Notify the progress control that the current activity is to handle PDF transfer, if that is the case
            transferProgressControl.PDFTransfer = isPDFTransfer;
            // Now...whatever method we had above, display it..
            TransferContent = (UserControl)transferProgressControl;

            Logger.Instance().Trace("ShowTransferProgressUserControl() -- done");
        }

        /// <summary>
        /// Called from the Progress UC to execute less-than-instantaneous actions when the transfer is done.
        /// </summary>
        public void TransferProgressCompleted()
        {
            // Calculations and the replatforming configuration are completed before any
            // navigation, whichever path follows.
            TaxReturnPresenter.CompleteCalculations();
            ContingencyController.SharedInstance.ConfigureReplatformingFConfigFields();

            // A PDF import skips the report screens and ends the step directly.
            if (isPDFTransfer)
            {
                Ioc.Resolve<IInterview>().SetUserControlResultCode((int)EasyStepResultCodeType.Done);
            }
            else
            {
                // TryResolve is checked for null, so no report is shown when the service or active
                // project is missing.
                ITaxDataModelService tds = Ioc.TryResolve<ITaxDataModelService>();
                if (tds != null && tds.ActiveTaxReturnProject != null)
                {
                    ReportData = TaxReturnPresenter.TransferReport;
                    // An empty report leads to the plain report screen, and one with data leads to
                    // the report-data screen.
                    if (ReportData.IsEmpty())
                    {
                        ShowTransferReportUserControl();
                    }
                    else
                    {
                        ShowTransferReportDataUserControl();
                    }
                }
            }
        }

        internal void ShowTransferReportUserControl()
        {
            // Same configured-or-built-in fallback as the other Show methods.
            UserControl transferReportUserControl = GetTransferUserControl("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferReportXamlKey", "Individual Transfer Report Screen");

            if (transferReportUserControl == null)
            {
                transferReportUserControl = new Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal.WpfTransferReportUserControl();
            }

            TransferContent = (UserControl)transferReportUserControl;

            Logger.Instance().Trace("ShowTransferReportUserControl() -- done");
        }



        internal void ShowTransferReportDataUserControl()
        {
            // Used when the transfer report has entries to list.
            UserControl transferReportDataUserControl = GetTransferUserControl("Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.TransferReportDataXamlKey", "Individual Transfer Report Data Screen");

            if (transferReportDataUserControl == null)
            {
                transferReportDataUserControl = new Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal.WpfTransferReportDataUserControl();
            }

            TransferContent = (UserControl)transferReportDataUserControl;

            Logger.Instance().Trace("ShowTransferReportDataUserControl() -- done");
        }

        /// <summary>
        /// Acts only when the last entry point was the grid-transfer one set by
        /// TransferFindTaxFile. It then transfers the grid selection again, not a browsed file.
        /// </summary>
        internal void TransferUpgradeSuccessful()
        {
            if (this.TransferUpgradeEntryPoint == ButtonActions.TransferButtonActions.TransferFilesTransferReturn)
            {
                UserSelectedTransferReturn();
            }
        }

        internal void ShowTransferYOYFileUserControl()
        {
            // Created directly, without a configuration lookup or fallback.
            TransferContent = new Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal.WpfTransferYOYFileUserControl();
        }
        #endregion
    }

    /// <summary>
    /// Class TaxReturnFilterInfo
    /// </summary>
    public class TaxReturnFilterInfo
    {
        #region Member Variables
        /// <summary>
        /// In this file only FullFileName is read, by the transfer commands; FileName and
        /// ModifiedDate are only stored.
        /// </summary>
        string myFileName;
        string myModifiedDate;
        string myFullFileName;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get { return myFileName; }
            set { myFileName = value; }
        }

        /// <summary>
        /// Gets or sets the modified date.
        /// </summary>
        /// <value>The modified date.</value>
        public string ModifiedDate
        {
            get { return myModifiedDate; }
            set { myModifiedDate = value; }
        }

        /// <summary>
        /// Gets or sets the file located.
        /// </summary>
        /// <value>The modified file location.</value>
        public string FullFileName
        {
            get { return myFullFileName; }
            set { myFullFileName = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TaxReturnFilterInfo"/> class.
        /// </summary>
        /// <param name="filename">The name of the filename.</param>
        /// <param name="date">The date.</param>
        public TaxReturnFilterInfo(string filename, string date, string fullFileName)
        {
            // Arguments are taken in the order display name, modified date, full path; no value is
            // checked or normalized.
            myFileName = filename;
            myModifiedDate = date;
            myFullFileName = fullFileName;
        }
        #endregion
    }
}
