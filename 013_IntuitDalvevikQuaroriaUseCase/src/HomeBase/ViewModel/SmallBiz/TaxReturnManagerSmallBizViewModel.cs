/*
 * View model for the business-return manager screen. It sets a greeting based on whether
 * prior-year business returns appear in the registry, drives four mutually exclusive panels
 * (continue, start new, amend, extend) whose setters also choose the return mode, and turns
 * commands into mediator messages or manager view switches. The returning-user check is cached in
 * static fields, so after one successful scan no instance repeats it. Starting a new return
 * branches on an import-service flag and on the count of transferable prior-year returns, and the
 * existing-returns list leaves out W-2/1099 items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.HelpServices;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Net;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.Interface.Errors;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.Service.Import;
using System.Linq;
using Microsoft.Win32;
using Intuit.Dalvevik.Map.Diagnostics;
using Intuit.Dalvevik.Quaroria.Domain.Entity.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel.Models.Profile.API;
using Intuit.Dalvevik.Quaroria.Service.Reporter.BannerViewModel;
using Intuit.Dalvevik.Quaroria.Service.CodeGen;
using Intuit.Dalvevik.Quaroria.Service.Model.Profile;
using Intuit.Dalvevik.Quaroria.Service.Interface.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    internal class TaxReturnManagerSmallBizViewModel : FileListSmallBizBaseViewModel
    {
        #region private members
        /// <summary>
        /// Current return mode, written only by the panel setters and read by GetReturnMode: Normal
        /// for continue or start new, Amend and Extend for their panels.
        /// </summary>
        private TaxReturnMode myReturnMode;

        /// <summary>
        /// Static, so the registry scan is shared by all instances; it becomes true only after a
        /// scan finishes without an exception.
        /// </summary>
        private static bool checkedIfReturningUser = false;

        private RelayCommand<TRMFileInfoItem> myExtendReturnCommand;
        private RelayCommand<TRMFileInfoItem> myAmendReturnCommand;

        private TtaBannerViewModel _ttaBannerViewModel;

        private bool myContinueReturnPanelVisibility;
        private bool myStartNewReturnPanelVisibility;
        private bool myAmendReturnPanelVisibility;
        private bool myExtendReturnPanelVisibility;

        /// <summary>
        /// Static cached answer of the scan; meaningful only once checkedIfReturningUser is true.
        /// </summary>
        private static bool myBizReturningUser;
        private RelayCommand myPrepareW21099Command;
        #endregion

        public TaxReturnManagerSmallBizViewModel()
        {
            // The greeting calls IsBizReturningUser, so constructing the first instance is what
            // triggers the registry scan.
            this.GreetingTitle = IsBizReturningUser() ? "Hi, Welcome Back to TurboTax!" : "Hi, Welcome to TurboTax!";
            // Order matters: with existing returns, StartNew is set false and then Continue true
            // turns the others off; without them, StartNew true already clears Continue, which the
            // next line sets false again. Either way exactly one of these two panels is visible
            // and the mode is Normal.
            StartNewReturnPanelVisibility = !this.ContainsExistingReturns;
            ContinueReturnPanelVisibility = this.ContainsExistingReturns;
            // The banner gets "view" as its source along with the existing-returns flag.
            _ttaBannerViewModel = new TtaBannerViewModel("view", ContainsExistingReturns);

            // Each new instance resets the import service's LeadByQBContext, if the service and
            // its context are present.
            ClearLeadByQBContext();
        }

        private void ClearLeadByQBContext()
        {
            IImportService impSvc = Ioc.TryResolve<IImportService>();
            if (impSvc != null && impSvc.LeadByQBContext != null)
            {
                impSvc.LeadByQBContext.Reset();
            }
        }

        /// <summary>
        /// if returning user in BUSINESS, mText = "Hi, Welcome Back to TurboTax!"
        /// else mText = "Hi, Welcome to TurboTax!"
        /// </summary>

        private bool IsBizReturningUser()
        {

            // On the first call, or after a failed one, reads the prior-year registry path from
            // configuration, opens it read-only under HKEY_CURRENT_USER and sets the result true
            // if any subkey name contains "1065", "1120" or "1041". Later calls return the cached
            // value.
            if (!TaxReturnManagerSmallBizViewModel.checkedIfReturningUser)
            {
                // Reset before scanning, so a missing key, an empty path or no matching subkey all
                // leave the answer false.
                myBizReturningUser = false;

                try
                {
                    string pyKey = ConfigManager.GetConfiguration(ConfigConst.WntaConfiguration).GetString("Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnServce.PreviousYearRegistryKey", "");

                    if (!string.IsNullOrEmpty(pyKey))
                    {

                        // OpenSubKey returns null when the key does not exist; that case counts as
                        // not a returning user.
                        using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(pyKey, false))
                        {

                            if (registryKey != null)
                            {
                                string[] keyNames = registryKey.GetSubKeyNames();

                                if (keyNames.Length > 0)
                                {
                                    foreach (string keyName in keyNames)
                                    {
                                        // A substring test: a subkey named "X1120Y" matches
                                        // "1120". The first match ends the loop.
                                        if (keyName.Contains("1065") || keyName.Contains("1120") || keyName.Contains("1041"))
                                        {
                                            myBizReturningUser = true;
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }

                    // Reached only when no exception was thrown, so a scan that threw is retried
                    // on the next call, with myBizReturningUser left false meanwhile.
                    TaxReturnManagerSmallBizViewModel.checkedIfReturningUser = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance().Error("Can't open Prior Year Registry Key : ", ex);
                }

            }

            return myBizReturningUser;

        }

        /// <summary>
        /// Execute extend return command
        /// </summary>
        public ICommand ExtendReturnCommand
        {
            get
            {
                if (this.myExtendReturnCommand == null)
                {
                    this.myExtendReturnCommand = new RelayCommand<TRMFileInfoItem>(item => this.ExecuteExtendReturnCommand(item));
                }
                return this.myExtendReturnCommand;
            }
        }

        /// <summary>
        /// Execute action for extend return
        /// </summary>
        /// <param name="item"></param>
        private void ExecuteExtendReturnCommand(TRMFileInfoItem item)
        {
            if (Logger.Instance().IsTraceEnabled())
            {
                Logger.Instance().Trace(string.Format("ExecuteExtendReturnCommand"));
            }

            // The command parameter wins; when it is null the currently selected return's file is
            // used, so the command works both from a row and from the selection.
            OpenTaxReturnEventArgs eventArgs = new OpenTaxReturnEventArgs(item != null ? item.FullFileName : this.SelectedReturn.FullFileName, TaxReturnMode.Extend);

            UseCase.UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.OpenTaxReturn, this, eventArgs);
        }


        protected override void ExecuteStartNewReturnCommand()
        {
            if (Logger.Instance().IsTraceEnabled())
            {
                Logger.Instance().Trace(string.Format("ExecuteStartNewReturnCommand"));
            }

            // A missing tax return service or a null list counts as zero transferable prior-year
            // returns.
            IList<ReturnInfo> pyReturns = null;
            var taxReturnService = Ioc.TryResolve<ITaxReturnService>();
            if (taxReturnService != null)
            {
                pyReturns = taxReturnService.TransferableBizReturns;
            }
            int pyCount = pyReturns != null ? pyReturns.Count : 0;

            IImportService impSvc = Ioc.TryResolve<IImportService>();
            // With the import flag on, a returning user is routed by the count of transferable
            // returns, e.g. 0 gives TransferNoPYFileFound, 1 gives TransferOnePYFileFound and 3
            // gives TransferManyPYFilesFound; a new user gets ConfirmNewUser.
            if (impSvc != null && impSvc.UseLeadByQuickBooks)
            {
                TRMView mView = TRMView.GuideMe;

                if (IsBizReturningUser())
                {
                    if (pyCount == 0)
                        mView = TRMView.TransferNoPYFileFound;
                    if (pyCount == 1)
                        mView = TRMView.TransferOnePYFileFound;
                    if (pyCount > 1)
                        mView = TRMView.TransferManyPYFilesFound;
                }
                else
                    mView = TRMView.ConfirmNewUser;

                ActivateTRMViewEventArgs e = new ActivateTRMViewEventArgs(mView);
                ActivateTRMView(this, e);
            }
            else
            {
                // Without the import service, or with its flag off, control goes to the group
                // selection view.
                ExecuteNavigateToGroupSelectView();
            }
        }


        /// <summary>
        /// Execute amend return command
        /// </summary>
        public ICommand AmendReturnCommand
        {
            get
            {
                if (this.myAmendReturnCommand == null)
                {
                    this.myAmendReturnCommand = new RelayCommand<TRMFileInfoItem>(item => this.ExecuteAmendReturnCommand(item));
                }
                return this.myAmendReturnCommand;
            }
        }

        /// <summary>
        /// Execute action for amend return
        /// </summary>
        private void ExecuteAmendReturnCommand(TRMFileInfoItem item)
        {
            if (Logger.Instance().IsTraceEnabled())
            {
                Logger.Instance().Trace(string.Format("ExecuteAmendReturnCommand"));
            }

            // Same file choice as the extend command, but opens the return in Amend mode.
            OpenTaxReturnEventArgs eventArgs = new OpenTaxReturnEventArgs(item != null ? item.FullFileName : this.SelectedReturn.FullFileName, TaxReturnMode.Amend);
            UseCase.UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.OpenTaxReturn, this, eventArgs);
        }

        /// <summary>
        /// Gets the Tta Banner viewmodel.
        /// </summary>
        /// <value>
        /// The Tta Banner viewmodel.
        /// </value>
        public TtaBannerViewModel TtaBannerViewModel
        {
            get
            {
                return _ttaBannerViewModel;
            }
        }

        /// <summary>
        ///  Test property for determining the visibility of the Continue My Return Panel.  Also sets mode to Default if visible
        /// </summary>
        /// <returns></returns>
        public bool ContinueReturnPanelVisibility
        {
            get
            {
                return myContinueReturnPanelVisibility;
            }
            set
            {
                myContinueReturnPanelVisibility = value;
                // Setting a panel true selects its mode and sets the other three false; those
                // nested sets pass false, so they do not cascade further. Setting false changes
                // only this panel and leaves the mode as it was.
                if (myContinueReturnPanelVisibility)
                {
                    myReturnMode = TaxReturnMode.Normal;
                    StartNewReturnPanelVisibility = AmendReturnPanelVisibility = ExtendReturnPanelVisibility = false;
                }

                base.OnPropertyChanged("ContinueReturnPanelVisibility");
            }
        }
        /// <summary>
        ///  Test property for determining the visibility of the Start New Return Panel
        /// </summary>
        /// <returns></returns>
        public bool StartNewReturnPanelVisibility
        {
            get
            {
                return myStartNewReturnPanelVisibility;
            }
            set
            {
                myStartNewReturnPanelVisibility = value;
                if (myStartNewReturnPanelVisibility)
                {
                    myReturnMode = TaxReturnMode.Normal;
                    ContinueReturnPanelVisibility = AmendReturnPanelVisibility = ExtendReturnPanelVisibility = false;
                }

                base.OnPropertyChanged("StartNewReturnPanelVisibility");
            }
        }

        /// <summary>
        /// The two column widths always sum to 320: 240 plus 80 with cloud backup enabled, 320 plus
        /// 0 without.
        /// </summary>
        public int FileNameColumnWidth
        {
            get 
            {
                if (IsBackupToCloudEnabled)
                    return 240; // 320-80

                return 320;
            }
        }

        public int BackupCloudColumnWidth
        {
            get
            {
                if (IsBackupToCloudEnabled)
                    return 80;

                return 0;
            }
        }

        /// <summary>
        ///  Test property for determining the visibility of the Amend Return Panel.  Also sets mode to Amend if visible
        /// </summary>
        /// <returns></returns>
        public bool AmendReturnPanelVisibility
        {
            get
            {
                return myAmendReturnPanelVisibility;
            }
            set
            {
                myAmendReturnPanelVisibility = value;
                if (myAmendReturnPanelVisibility)
                {
                    myReturnMode = TaxReturnMode.Amend;
                    StartNewReturnPanelVisibility = ContinueReturnPanelVisibility = ExtendReturnPanelVisibility = false;
                }

                base.OnPropertyChanged("AmendReturnPanelVisibility");
            }
        }

        /// <summary>
        ///  Test property for determining the visibility of the Extend Return Panel.  Also sets mode to Extension if visible
        /// </summary>
        /// <returns></returns>
        public bool ExtendReturnPanelVisibility
        {
            get
            {
                return myExtendReturnPanelVisibility;
            }
            set
            {
                myExtendReturnPanelVisibility = value;
                if (myExtendReturnPanelVisibility)
                {
                    myReturnMode = TaxReturnMode.Extend;
                    StartNewReturnPanelVisibility = ContinueReturnPanelVisibility = AmendReturnPanelVisibility = false;
                }

                base.OnPropertyChanged("ExtendReturnPanelVisibility");
            }
        }

        public string GreetingTitle { get; private set; }


        /// <summary>
        /// Returns a one-item list holding the W-2/1099 template id.
        /// </summary>
        private IList<string> GetW21099TemplateFilter()
        {
            var templateIds = new List<string>(new string[] {
                TemplateIdConfig.TemplateIdW21099
            });
            return templateIds;  
        }

        /// <summary>
        /// Execute Prepare W2 1099 command
        /// </summary>
            public ICommand PrepareW21099Command
            {
                get
                {
                    if (this.myPrepareW21099Command == null)
                    {
                        this.myPrepareW21099Command = new RelayCommand(() => this.ExecutePrepareW21099Command());
                    }
                    return this.myPrepareW21099Command;
                }
            }

            private void ExecutePrepareW21099Command()
            {
                if (Logger.Instance().IsTraceEnabled())
                {
                    Logger.Instance().Trace(string.Format("ExecutePrepareW21099Command"));
                }
                ActivateTRMViewEventArgs args = new ActivateTRMViewEventArgs(TRMView.PrepareW21099);
                ActivateTRMView(this, args);
            }

            /// <summary>
            /// Removes W-2/1099 items from the presenter's list, so only tax returns are listed
            /// here; the result is a new list.
            /// </summary>
            protected override IList<ReturnInfo> GetExistingReturns()
            {
                return this.taxReturnPresenter.GetExistingReturns().Where(returnInfoItem => returnInfoItem.TemplateId != TemplateIdConfig.TemplateIdW21099).ToList();
            }

            /// <summary>
            /// After construction this is Normal; it changes only when a panel setter receives
            /// true, becoming Amend or Extend for those panels.
            /// </summary>
            protected override TaxReturnMode GetReturnMode()
            {
                return this.myReturnMode;
            }
    }
}
