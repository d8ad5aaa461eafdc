/*
 * Backs the screen shown when no last-year transfer file was found, letting the user browse for
 * one with BrowseAndSelectTransferFile. The full path lives in the inherited UserSelectedFileName,
 * while TransferFileName shows just the file name or a placeholder. Continue hands the path to
 * TransferHelper, and Skip moves on without transferring.
 */
using System.IO;
using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Notification;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Quaroria.Presentation;
using Intuit.Dalvevik.Quaroria.PresentationServices.LeadByQB;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.Authentication.Authentication.WPF;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.Import;
using System.Collections.Generic;
using Intuit.Dalvevik.Map;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class NoTransferFileBizViewModel : LeadByQBBaseViewModel
    {
        private const string NoFileChosenText = "No File Chosen";
        private string myTransferFileName = string.Empty;
        public NoTransferFileBizViewModel()
        {
            TransferFileName = NoFileChosenText;
            // Installing the transfer-file strategy is what makes the inherited Browse command
            // show the transfer dialog.
            BrowseFileStrategy = new BrowseAndSelectTransferFile();
        }

        public string TransferFileName
        {
            get
            {
                if (IsInDesignMode)
                    return "StarkIndustries.tax2012";

                return myTransferFileName;
            }
            set
            {
                myTransferFileName = value;
                OnPropertyChanged("TransferFileName");
            }
        }

        protected override void ExecuteContinueCommand()
        {
            Logger.Instance().Trace("Continue from 'No Transfer File Found' Screen");
            // Without a chosen path, Continue only shows an alert naming the LY4Digit year and
            // stays on the screen.
            if (!string.IsNullOrEmpty(UserSelectedFileName))
            {
                TransferHelper helper = new TransferHelper();
                helper.DoTransfer(UserSelectedFileName);
            }
            else
            {
                string promptText =
                    "Please select your " +
                    LY4Digit + " tax return and select 'Continue' to transfer.";

                UseCaseMeditor.CommandMediator.Publish(
                    UseCaseCommands.AlertPrompt,
                    this,
                    new AlertEventArgs(promptText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation));
            }
        }

        protected override void ExecuteBrowseFilesCommand()
        {
            base.ExecuteBrowseFilesCommand();
            // The base call fills UserSelectedFileName first. For example, a chosen path
            // C:\Returns\biz.tax shows as biz.tax, while a cancel gives an empty path and restores
            // the placeholder.
            TransferFileName = !string.IsNullOrEmpty(UserSelectedFileName) ? Path.GetFileName(UserSelectedFileName) : NoFileChosenText;
        }

        /// <summary>
        /// Replaces the base Skip entirely: ImportBizInfoFromQB is not cleared, the metric is
        /// SkipTransfer with zero files found, and navigation goes to StartLeadByQB instead of
        /// group selection.
        /// </summary>
        protected override void ExecuteSkipCommand()
        {
            IDictionary<string, string> data = new Dictionary<string, string>();
            data[MetricsConstants.NumOfTxfrFilesFound] = "0";

            MetricsAggregatorEventArgs metricsAggEventArgs = new MetricsAggregatorEventArgs(LeadByQBMetricEvents.SkipTransfer, data);
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null, metricsAggEventArgs);

            Logger.Instance().Trace("Continue Without Transfer from 'No Transfer File Found View Model'");
            ActivateTRMViewEventArgs eventArgs = new ActivateTRMViewEventArgs(TRMView.StartLeadByQB);
            ActivateTRMView(this, eventArgs);

        }
    }
}
