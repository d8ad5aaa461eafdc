/*
 * Backs the screen used when the user must pick a company file by hand. The user browses for a
 * file, the choice is checked for a .qbw or .qba extension, and Continue connects to it through
 * the import service. After a successful connection, the connector's company info is stored in the
 * service's LeadByQBContext and the connection is closed. The company's tax form then decides
 * between moving to ConfirmEntityType and showing an alert. UserSelectedFileName, filled by the
 * base browse command, carries the chosen path from browsing to Continue.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;

using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.Import.Util;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Quaroria.Service.Import.IM_File;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.Commands;
using System.IO;
using System.Diagnostics;
using Intuit.Dalvevik.Quaroria.UseCase.Extensions;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class NoQBFileFoundViewModel : LeadByQBBaseViewModel
    {
        #region Members

        private IQBConnector myQbConnector;
        private IImportService myImportSvc;

        #endregion Members

        #region C'tor

        public NoQBFileFoundViewModel()
        {
            #region FindQB

            // The service may not resolve. The connector is taken from it only when it does;
            // otherwise both fields stay null.
            myImportSvc = Ioc.TryResolve<IImportService>();
            if (myImportSvc != null)
            {
                myQbConnector = myImportSvc.QBConnector;
            }
            // The label shows the placeholder text until a valid file is browsed.
            QBFileName = NoFileChosenText;
            BrowseFileStrategy = new BrowseAndSelectQBFile();

            #endregion FindQB
        }

        #endregion C'tor

        #region Properties

        private string myQBFileName = string.Empty;
        /// <summary>
        /// The name of the selected QuickBooks file, without its path.
        /// </summary>
        public string QBFileName
        {
            get
            {
                if (base.IsInDesignMode)
                    return "StarkIndustries.QBW";
                else
                    return myQBFileName;
            }
            set
            {
                myQBFileName = value;
                OnPropertyChanged("QBFileName");
            }
        }


        public const string NoFileChosenText = "No File Chosen";
        #endregion Properties

        #region Commands

        protected override void ExecuteContinueCommand()
        {
            Logger.Instance().Trace("Continue from 'No QB File Found' Screen");

            // An empty name means no file has been accepted yet, because the browse override
            // clears the name when it rejects a file.
            if (!string.IsNullOrEmpty(UserSelectedFileName))
            {
                // Only a Success status moves on. Any other status leaves the user on this screen
                // with no further action here.
                if (QBConnectStatus.Success == myImportSvc.ConnectToQuickBooks(myQbConnector, UserSelectedFileName))
                {
                    myImportSvc.LeadByQBContext.SelectedCompanyInfo = myQbConnector.CurrentCompanyInfo;
                    NavigateToConfirmEntityType();
                }
            }
            else //QB File is not selected
            {
                var metricsArgs = new AlertEventArgs("Please select a QuickBooks file and select 'Continue'.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, this, metricsArgs);
            }
        }

        private void NavigateToConfirmEntityType()
        {
            // The connection is closed before routing. The company info used for routing is read
            // from the shared context, not from the connector.
            DisconnectFromQB();

            var companyInfo = myImportSvc.LeadByQBContext.SelectedCompanyInfo;
            if (companyInfo != null)
            {
                var taxFormType = GetTaxFormType(companyInfo.TaxForm.Trim());
                // FormOther and the four named forms all lead to ConfirmEntityType. Any other
                // value, such as FormNone, alerts the user and logs the value as an error.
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
            // When the base browse leaves the name empty, the screen keeps its current state.
            if (!string.IsNullOrEmpty(this.UserSelectedFileName))
            {
                var file = new FileInfo(UserSelectedFileName);
                if (file.Exists)
                {
                    // The extension check ignores case. For example, a path ending in Books.QBW
                    // gives ".qbw", and the label then shows just Books.QBW.
                    if (file.Extension.ToLower() == ".qbw" || file.Extension.ToLower() == ".qba")
                    {
                        QBFileName = Path.GetFileName(UserSelectedFileName);
                        return;
                    }                   
                }

                // A missing file or any other extension resets the label and clears the stored
                // path. Continue then shows the select-file alert until a valid file is chosen.
                QBFileName = NoFileChosenText;
                UserSelectedFileName = null;
                QBImportUtil.ReportError("Please select a QuickBooks file (.QBW).");
            }
        }

        private void DisconnectFromQB()
        {
            // Disconnects only when a connector exists and its connection is open, so repeated
            // calls, or calls with no connection, do nothing.
            if (myQbConnector != null && myQbConnector.IsConnectionOpen)
            {
                myQbConnector.Disconnect();
            }
        }
        #endregion
    }
}
