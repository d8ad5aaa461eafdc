/*
 * Backs the screen that lists the company files the connector reports and lets the user confirm
 * one, browse for another, skip, or go back. The constructor fills QBCompanyFileCollection and
 * preselects its first entry. SelectedCompanyFile is the state that Continue, the confirm property
 * and the title all depend on. Continue shows a progress message, connects to the selected file's
 * path, stores the connector's company info in LeadByQBContext and, after disconnecting, routes by
 * tax form. Browsing puts a valid file at the front of the list and continues at once, and skip
 * and back close any open connection before delegating to the base.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;

using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Quaroria.Service.Import.Util;
using Intuit.Dalvevik.Quaroria.UseCase.Commands;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class SelectQBFileViewModel : LeadByQBBaseViewModel
    {
        #region Members


        private IQBConnector myQbConnector;
        private IImportService myImportSvc;

        #endregion Members

        #region C'tor

        public SelectQBFileViewModel()
        {
            myImportSvc = Ioc.TryResolve<IImportService>();

            BrowseFileStrategy = new BrowseAndSelectQBFile();

            myQbConnector = myImportSvc.QBConnector;

            if (myQbConnector != null)
            {
                // Each company the connector reports is copied into the bound collection. A null
                // or empty result leaves the list empty and nothing selected.
                IList<CompanyInfo> qbCompanyFiles = myQbConnector.GetCompanies();

                if (qbCompanyFiles != null && qbCompanyFiles.Count > 0)
                {
                    foreach (CompanyInfo qbFileInfo in qbCompanyFiles)
                    {
                        QBCompanyFileCollection.Add(qbFileInfo);
                    }

                    if (QBCompanyFileCollection.Count >= 1)
                    {
                        // The first entry is preselected, so the confirm option starts checked.
                        SelectedCompanyFile = QBCompanyFileCollection.First();
                    }
                }
            }

            // Exactly one entry gives the confirm-this-file title; zero or several entries give
            // the choose-a-file title.
            IsSingleQBFileFound = QBCompanyFileCollection.Count == 1;
        }

        #endregion C'tor

        #region Properties

        /// <summary>
        /// The collection is created at declaration, so the constructor body can add to it straight
        /// away.
        /// </summary>
        private ObservableCollection<CompanyInfo> myQBCompanyFileCollection = new ObservableCollection<CompanyInfo>();
        public ObservableCollection<CompanyInfo> QBCompanyFileCollection
        {
            get { return myQBCompanyFileCollection; }
            set { myQBCompanyFileCollection = value; }
        }

        private CompanyInfo mySelectedCompanyFile;
        public CompanyInfo SelectedCompanyFile
        {
            get { return mySelectedCompanyFile; }
            set
            {
                mySelectedCompanyFile = value;
                OnPropertyChanged("SelectedCompanyFile");
                // AutoSelectedFileConfirmed is derived from the selection, so its change is
                // announced here as well.
                OnPropertyChanged("AutoSelectedFileConfirmed");
            }
        }

        private bool myIsSingleQBFileFound;
        public bool IsSingleQBFileFound
        {
            get
            {
                return myIsSingleQBFileFound;
            }
            set
            {
                myIsSingleQBFileFound = value;
                OnPropertyChanged("IsSingleQBFileFound");
                // SelectQBFileTitle is computed from this flag, so bindings must be told that it
                // changed too.
                OnPropertyChanged("SelectQBFileTitle");
            }
        }

        public bool AutoSelectedFileConfirmed
        {
            get { return SelectedCompanyFile != null; }
            set
            {
                // Setting false clears the selection, and setting true restores the first list
                // entry when one exists. Any other combination leaves the selection unchanged, so
                // with an empty list the getter stays false.
                if (!value && SelectedCompanyFile != null)
                {
                    SelectedCompanyFile = null;
                }
                else if (value && SelectedCompanyFile == null && QBCompanyFileCollection.Count >= 1)
                {
                    SelectedCompanyFile = QBCompanyFileCollection.First();
                }
            }
        }

        public string SelectQBFileTitle
        {
            get
            {
                if (IsSingleQBFileFound)
                    return "Is This the Company File You Want to Import?";
                else
                    return "Which Company File Do You Want to Import?";
            }
        }

        #endregion Properties

        #region Commands

        protected override void ExecuteContinueCommand()
        {
            Logger.Instance().Trace("Continue from 'Select Your QB File' Screen");
            if (SelectedCompanyFile != null)
            {
                // The progress message names the file, for example "Reading Books.QBW ...", and is
                // raised before the connect call.
                UseCaseMeditor.EventMediator.Publish(UseCaseEvents.Progress, this, new ProgressEventArgs("connecttoqb", string.Format("Reading {0} ...", SelectedCompanyFile.FileName)));
                // The connection uses the full path, not the display name. A non-Success status
                // stops here with no alert from this method.
                if (QBConnectStatus.Success == myImportSvc.ConnectToQuickBooks(myQbConnector, SelectedCompanyFile.FilePath))
                {
                    myImportSvc.LeadByQBContext.SelectedCompanyInfo = myQbConnector.CurrentCompanyInfo;
                    NavigateToConfirmEntityType();
                }
            }
            else
            {
                QBImportUtil.ReportError("Select 'Find QuickBooks file' and select the QuickBooks company file you want to import.");
            }
        }

        private void NavigateToConfirmEntityType()
        {
            // The connection is closed before routing. The routing reads the company info from the
            // shared context, not from the connector.
            DisconnectFromQB();

            var companyInfo = myImportSvc.LeadByQBContext.SelectedCompanyInfo;
            if (companyInfo != null)
            {
                var taxFormType = GetTaxFormType(companyInfo.TaxForm.Trim());
                // FormOther and the four named forms go to ConfirmEntityType. Anything else shows
                // an alert and logs the unsupported value.
                switch (taxFormType)
                {
                    case TaxFormType.Form1065:
                    case TaxFormType.Form1120S:
                    case TaxFormType.Form1120:
                    case TaxFormType.Form1041:
                    case TaxFormType.FormOther:
                        var args = new ActivateTRMViewEventArgs(TRMView.ConfirmEntityType);
                        base.ActivateTRMView(this, args);
                        break;
                    default:
                        var metricsArgs = new AlertEventArgs("It looks like your QuickBooks company file is set to a tax form that we can't import. Please update your 'Income Tax Form Used' in your QuickBooks file under 'Company Information' before importing.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, metricsArgs);
                        var logMsg = string.Format("NavigateToConfirmEntityType : Unsupported Tax Form Encountered : {0}", taxFormType.ToString());
                        Logger.Instance().Error(logMsg);
                        break;
                }
            }
        }

        protected override void ExecuteBrowseFilesCommand()
        {
            base.ExecuteBrowseFilesCommand();
            if (!string.IsNullOrEmpty(this.UserSelectedFileName))
            {
                CompanyInfo qbFile = GetCompanyInfo(this.UserSelectedFileName);
                if (qbFile != null)
                {
                    // The browsed file goes to the front of the list and becomes the selection,
                    // and then the single-file flag is recomputed. For example, an empty list
                    // becomes one entry with the confirm title, while two entries become three
                    // with the choose title.
                    QBCompanyFileCollection.Insert(0, qbFile);
                    SelectedCompanyFile = qbFile;
                    IsSingleQBFileFound = QBCompanyFileCollection.Count == 1;
                    // Continue runs at once, so browsing to a valid file connects without a second
                    // click.
                    ExecuteContinueCommand();
                    return;
                }

                // Reached when the file is missing or its extension is not .qbw or .qba. The list
                // and the selection stay unchanged.
                QBImportUtil.ReportError("Please select a QuickBooks file (.QBW).");
            }
        }

        private CompanyInfo GetCompanyInfo(string fileNameWithPath)
        {
            CompanyInfo qbFile = null;
            var file = new FileInfo(fileNameWithPath);
            if (file.Exists)
            {
                // Only an existing file with a .qbw or .qba extension, in any case, yields a
                // CompanyInfo. It is built from the file's name, folder, full path and last write
                // time; every other file gives null.
                if (file.Extension.ToLower() == ".qbw" || file.Extension.ToLower() == ".qba")
                    qbFile = new CompanyInfo { FileName = file.Name, FileLocation = file.DirectoryName, FilePath = file.FullName, LastModifiedDate = file.LastWriteTime };
            }

            return qbFile;
        }

        protected override void ExecuteSkipCommand()
        {
            // An open connection is closed before the base skip runs.
            DisconnectFromQB();

            base.ExecuteSkipCommand();
        }

        protected override void ExecuteBackCommand()
        {
            // An open connection is closed before the base back navigation runs.
            DisconnectFromQB();

            base.ExecuteBackCommand();
        }

        private void DisconnectFromQB()
        {
            if (myQbConnector != null && myQbConnector.IsConnectionOpen)
            {
                myQbConnector.Disconnect();
            }
        }
        #endregion Commands
    }
}
