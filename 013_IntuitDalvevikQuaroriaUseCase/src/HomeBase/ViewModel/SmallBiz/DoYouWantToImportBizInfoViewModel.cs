/*
 * Handles Continue on the screen asking whether to import business info from QB. The choice is
 * first reported as a metrics event. For a yes, the import service's QB connector is probed, and
 * on success the number of company files found picks the next screen. A version mismatch or any
 * other connection failure shows an alert, flips the choice back to no and leaves the user on this
 * screen. A no goes straight to group selection.
 */
using System.Text;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Notification;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Presentation;
using Intuit.Dalvevik.Quaroria.PresentationServices.LeadByQB;
using Intuit.Dalvevik.Quaroria.Service.EasyStep.Import;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.Import;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class DoYouWantToImportBizInfoViewModel : LeadByQBBaseViewModel
    {
        private bool myImportBizInfo = true;

        public bool ImportBizInfo
        {
            get { return myImportBizInfo; }
            set
            {
                myImportBizInfo = value;
                OnPropertyChanged("ImportBizInfo");
            }
        }

        protected override void ExecuteContinueCommand()
        {
            Logger.Instance().Trace("Continue from 'Want to Import Biz Info?' Screen");

            IDictionary<string, string> data = new Dictionary<string, string>();

            // The event name alone records the choice; the data dictionary is sent empty.
            MetricsAggregatorEventArgs metricsAggEventArgs = new MetricsAggregatorEventArgs(ImportBizInfo ? "LBQ.ImportBizInfo" : "LBQ.DoNotImportBizInfo", data);
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null, metricsAggEventArgs);

            ActivateTRMViewEventArgs eventArgs = null;
            
            if (ImportBizInfo)
            {
                // If no connector is available, eventArgs stays null and no navigation happens.
                IQBConnector connector = Ioc.TryResolve<IImportService>().QBConnector;
                if (connector != null)
                {
                    QBConnectStatus canConnectStatus = connector.CanConnect();
                    if (canConnectStatus == QBConnectStatus.Success)
                    {
                        UseCaseMeditor.EventMediator.Publish(UseCaseEvents.Progress, this, new ProgressEventArgs("connecttoqb", "Searching for your QuickBooks file...", true));

                        System.Collections.Generic.IList<CompanyInfo> companies = connector.GetCompanies();

                        // The company count picks the screen: exactly 1 goes to OneQBFileFound, 0
                        // to NoQBFileFound, and 2 or more (for example 3) to ManyQBFilesFound.
                        if (companies.Count == 1)
                        {
                            eventArgs = new ActivateTRMViewEventArgs(TRMView.OneQBFileFound);
                        }
                        else if (companies.Count == 0)
                        {
                            eventArgs = new ActivateTRMViewEventArgs(TRMView.NoQBFileFound);
                        }
                        else
                        {
                            eventArgs = new ActivateTRMViewEventArgs(TRMView.ManyQBFilesFound);
                        }
                    }
                    else if (canConnectStatus == QBConnectStatus.ErrorCurrentVersionLowerThanMinSupported || canConnectStatus == QBConnectStatus.ErrorCurrentVersionHigherThanMaxSupported)
                    {
                        StringBuilder promptBuilder = new StringBuilder();
                        promptBuilder.Append("It looks like we don't support {0} with this version of TurboTax. Please use QuickBooks {1}-{2}.");
                        promptBuilder.AppendLine();
                        promptBuilder.AppendLine();
                        promptBuilder.Append("If you need to use a different version of QuickBooks or upgrade the version you have, visit <URLKey>www.quickbooks.com.</URLKey><URLValue>{3}</URLValue>");

                        string buyQuickBooksUrl = ConfigManager.GetString(ConfigConst.ProductUrlConfiguration, "OnLine.BuyQuickBooksUrl", string.Empty);
                        // Placeholders are filled in order: {0} is the installed version, {1} and
                        // {2} are the supported minimum and maximum, and {3} is the purchase link
                        // from product configuration, with string.Empty passed as its default.
                        string promptText = string.Format(promptBuilder.ToString(), Import.QuickBooksVersion(), Import.GetMinimumSupportedQuickBooksVersion(), Import.GetMaximumSupportedQuickBooksVersion(), buyQuickBooksUrl);

                        UseCaseMeditor.CommandMediator.Publish(
                            UseCaseCommands.AlertPrompt,
                            this,
                            new AlertEventArgs(promptText, System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Hand));

                        // Resetting ImportBizInfo updates the bound choice to no. Because
                        // eventArgs is still null, the user stays on this screen after the alert.
                        ImportBizInfo = false;
                    }
                    else
                    {
                        string promptText = "Oops! We can't find QuickBooks on your computer. Please make sure QuickBooks is installed and you've opened your company file at least once on this computer.";

                        UseCaseMeditor.CommandMediator.Publish(
                            UseCaseCommands.AlertPrompt,
                            this,
                            new AlertEventArgs(promptText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand));

                        ImportBizInfo = false;

                        // Returns early instead of falling through. Since eventArgs is null here
                        // anyway, the user ends up in the same place as after the version-error
                        // branch.
                        return;
                    }
                }
            }
            else
            {
                eventArgs = new ActivateTRMViewEventArgs(TRMView.GroupSelect);
            }

            if (eventArgs != null)
            {
                ActivateTRMView(this, eventArgs);
            }
        }
    }
}
