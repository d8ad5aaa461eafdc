/*
 * Base view model shared by the lead-by-QB screens. It exposes Back, Continue, BrowseFiles and
 * Skip as lazily created RelayCommands that call protected virtual hooks, so each screen overrides
 * only the steps it changes. Browsing delegates to a pluggable BrowseAndSelectFile strategy and
 * stores the path in UserSelectedFileName. It also holds the shared mapping from a tax form string
 * to TaxFormType and from that to a formset template id. TransferHelper checks a last-year return
 * file's credentials and year, derives the current-year formset, records the file in the import
 * context and requests a new return.
 */
using System.Windows.Input;
using Intuit.Dalvevik.Map.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.UI.WinForm;
using Intuit.Dalvevik.Presentation.Base;
using Intuit.Dalvevik.Quaroria.Common.Diagnostics;
using Intuit.Dalvevik.Quaroria.Presentation;
using Intuit.Dalvevik.Quaroria.PresentationServices.LeadByQB;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using System.IO;
using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;
using Intuit.Dalvevik.Map.Factory;
using System.Collections.Generic;
using Intuit.Dalvevik.Map;
using System.Windows.Forms;
using Intuit.Dalvevik.Quaroria.Service.Authentication.Authentication.WPF;
using Intuit.Dalvevik.Quaroria.Kernel.Config;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class LeadByQBBaseViewModel : TaxReturnManagerBaseViewModel
    {
        /// <summary>
        /// Protected so subclasses can install their own strategy in their constructor; if it stays
        /// null, browsing yields an empty file name.
        /// </summary>
        protected BrowseAndSelectFile BrowseFileStrategy;
        private RelayCommand myBackCommand;
        private RelayCommand myContinueCommand;
        private RelayCommand myBrowseFilesCommand;
        private RelayCommand mySkipCommand;

        private string myUserSelectedFileName = string.Empty;

        public LeadByQBBaseViewModel()
        {
        }

        /// <summary>
        /// Fixed last-year string that screens put into prompts. TransferHelper checks and converts
        /// formset ids against the same year text written as a literal.
        /// </summary>
        public string LY4Digit
        {
            get { return "2017"; }
        }

        /// <summary>
        /// Internal access to the same strategy field, so code in this assembly can swap the
        /// strategy from outside the class.
        /// </summary>
        internal BrowseAndSelectFile BrowseAndSelectFileStrategy
        {
            get { return BrowseFileStrategy; }
            set
            {
                BrowseFileStrategy = value;
            }
        }

        /// <summary>
        /// Holds the full path returned by the strategy; an empty string means nothing was chosen.
        /// </summary>
        public string UserSelectedFileName
        {
            get
            {
                return myUserSelectedFileName;
            }
            set
            {
                myUserSelectedFileName = value;
                OnPropertyChanged("UserSelectedFileName");
            }
        }

        public ICommand BackCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance; the other three commands follow the same pattern.
                if (myBackCommand == null)
                {
                    myBackCommand = new RelayCommand(
                        () =>
                        {
                            ExecuteBackCommand();
                        });
                }
                return myBackCommand;
            }
        }

        /// <summary>
        /// Default Back pops to the previous view. Overrides such as the confirm-entity screen do
        /// their extra work and then call this.
        /// </summary>
        virtual protected void ExecuteBackCommand()
        {
            Logger.Instance().Trace("ExecuteBackCommand");
            ActivateTRMViewEventArgs eventArgs = new ActivateTRMViewEventArgs(TRMView.PopToPreviousView);
            ActivateTRMView(this, eventArgs);
        }

        public ICommand ContinueCommand
        {
            get
            {
                if (myContinueCommand == null)
                {
                    myContinueCommand = new RelayCommand(
                        () =>
                        {
                            ExecuteContinueCommand();
                        });
                }
                return myContinueCommand;
            }
        }

        /// <summary>
        /// Empty by default, so on a screen that does not override it, Continue does nothing.
        /// </summary>
        virtual protected void ExecuteContinueCommand()
        {
        }

        public ICommand BrowseFilesCommand
        {
            get
            {
                if (myBrowseFilesCommand == null)
                {
                    myBrowseFilesCommand = new RelayCommand(
                        () =>
                        {
                            ExecuteBrowseFilesCommand();
                        });
                }
                return myBrowseFilesCommand;
            }
        }

        virtual protected void ExecuteBrowseFilesCommand()
        {
            // A null strategy and a cancelled dialog both produce an empty string, and the setter
            // still raises the change notification.
            UserSelectedFileName = BrowseFileStrategy != null ? BrowseFileStrategy.GetUserSelectedFile(startWith: string.Empty) : string.Empty;
        }

        public ICommand SkipCommand
        {
            get
            {
                if (mySkipCommand == null)
                {
                    mySkipCommand = new RelayCommand(
                        () =>
                        {
                            ExecuteSkipCommand();
                        });
                }
                return mySkipCommand;
            }
        }

        /// <summary>
        /// Default Skip abandons QB import: it clears ImportBizInfoFromQB, records a SkipImport
        /// metric tagged with the runtime type name of the screen (for example
        /// DoYouUseQBViewModel), then goes to group selection.
        /// </summary>
        virtual protected void ExecuteSkipCommand()
        {
            Logger.Instance().Trace("ExecuteSkipCommand");

            // Check to see if we need to revert the Import QB flow
            IImportService importService = Ioc.TryResolve<IImportService>();
            if (importService != null)
            {
                importService.LeadByQBContext.ImportBizInfoFromQB = false;
            }

            IDictionary<string, string> data = new Dictionary<string, string>();
            data[MetricsConstants.ScreenName] = GetType().Name;

            MetricsAggregatorEventArgs metricsAggEventArgs = new MetricsAggregatorEventArgs(LeadByQBMetricEvents.SkipImport, data);
            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null, metricsAggEventArgs);

            ActivateTRMViewEventArgs eventArgs = new ActivateTRMViewEventArgs(TRMView.GroupSelect);
            ActivateTRMView(this, eventArgs);
        }

        /// <summary>
        /// FormNone marks text that matched no known form.
        /// </summary>
        public enum TaxFormType
        {
            FormNone,
            Form1065,     // partnership
            Form1120S,    // S Corp
            Form1120,     // C Corp
            Form1041,     // Trust
            FormOther,    // Generic form for any other trust types we don't currently support
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. "1120s" must be tested before
        /// "1120", since every 1120S string also contains 1120: "Form 1120S" lowercases to contain
        /// "1120s" and gives Form1120S, while "1120" alone gives Form1120. Only the 1120s and
        /// "other" checks compare lowercased text. Unmatched text, including an empty string, is
        /// logged and returns FormNone, and a null argument throws from ToLower.
        /// </summary>
        protected static TaxFormType GetTaxFormType(string taxFormString)
        {
            TaxFormType taxFormType = TaxFormType.FormNone;

            if (taxFormString.ToLower().Contains("1120s"))
            {
                taxFormType = TaxFormType.Form1120S;
            }
            else if (taxFormString.Contains("1120"))
            {
                taxFormType = TaxFormType.Form1120;
            }
            else if (taxFormString.Contains("1065"))
            {
                taxFormType = TaxFormType.Form1065;
            }
            else if (taxFormString.Contains("1041"))
            {
                taxFormType = TaxFormType.Form1041;
            }
            else if (taxFormString.ToLower().Contains("other"))
            {
                taxFormType = TaxFormType.FormOther;
            }
            else
            {
                Logger.Instance().Error(string.Format("Unsupported Tax Form Type Detected : {0}", taxFormString));
            }

            return taxFormType;
        }

        /// <summary>
        /// Form1041 and FormOther map to the same 1041 template. FormNone, or any other unlisted
        /// value, is logged and returns an empty id.
        /// </summary>
        internal static string GetFormSetTemplateId(TaxFormType taxFormType)
        {
            string templateId = string.Empty;

            switch(taxFormType)
            {
                case TaxFormType.Form1041:
                case TaxFormType.FormOther:
                    templateId = TemplateIdConfig.TemplateId1041;
                    break;
                case TaxFormType.Form1065:
                    templateId = TemplateIdConfig.TemplateId1065;
                    break;
                case TaxFormType.Form1120:
                    templateId = TemplateIdConfig.TemplateId1120;
                    break;
                case TaxFormType.Form1120S:
                    templateId = TemplateIdConfig.TemplateId1120S;
                    break;
                default:
                    Logger.Instance().Error(string.Format("GetFormSetTemplateId - Unsupported tax form encountered : {0}", taxFormType.ToString()));
                    break;
            }
            return templateId;
        }

        protected class TransferHelper
        {
            /// <summary>
            /// Each step ends the transfer on failure: credentials refused, an unreadable or
            /// wrong-year file, or a 1040 formset. The helpers have already shown the alert, so
            /// DoTransfer just returns.
            /// </summary>
            public void DoTransfer(string returnToTransfer)
            {
                Logger.Instance().Trace("ExecuteTransferReturnCommand");

                AuthenticationCredentialsData credentials = new AuthenticationCredentialsData();
                // Passed by ref because the prompt can replace credentials with a new object,
                // which the later steps must use.
                if (TransferFileCredentials(returnToTransfer, ref credentials))
                {
                    string lyFormsetID = GetLYFormsetIdFromTaxReturn(returnToTransfer, credentials);
                    if (string.IsNullOrEmpty(lyFormsetID))
                    {
                        return;
                    }

                    string cyFormsetId = FormCYFormsetId(lyFormsetID);
                    if (string.IsNullOrEmpty(cyFormsetId))
                    {
                        return;
                    }

                    // Records that the new return is a transfer, along with the file and
                    // credentials it comes from; all of this is set before NewTaxReturn is
                    // published.
                    IImportService importService = Ioc.TryResolve<IImportService>();
                    importService.LeadByQBContext.TransferLastYearReturn = true;
                    importService.LeadByQBContext.SelectedLastYearTaxFileInfo = new LastYearTaxFileInfo();
                    importService.LeadByQBContext.SelectedLastYearTaxFileInfo.Credentials = credentials;
                    importService.LeadByQBContext.SelectedLastYearTaxFileInfo.FileName = returnToTransfer;

                    NewTaxReturnEventArgs eventArgs = new NewTaxReturnEventArgs(cyFormsetId, TaxReturnMode.Normal);
                    UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.NewTaxReturn, this, eventArgs);
                }
            }

            private string FormCYFormsetId(string lyFormsetID)
            {
                // Swaps the last-year token for the current-year one anywhere in the id, so a
                // last-year formset id becomes the matching current-year id.
                string cyFormsetId = lyFormsetID.Replace("2017", "2018");
                // A result equal to the 1040 template means an individual return was chosen. It is
                // rejected, the tax container authentication state is reset and an empty id is
                // returned.
                if (cyFormsetId == TemplateIdConfig.TemplateId1040)
                {
                    cyFormsetId = string.Empty;
                    TaxContainerAuthenticationManager.Instance.ResetTaxContainerAuthenticationProperties();
                    ReportError(string.Format("Oops! It looks like you selected {0}. Please select a business return (1120, 1120s, or 1065) or a trust or estate return (1041) to transfer.", "1040 Individual Tax Return"));
                }

                return cyFormsetId;
            }

            private string GetLYFormsetIdFromTaxReturn(string returnToTransfer, AuthenticationCredentialsData credentials)
            {
                string lyFormsetID = TaxReturnPresenter.GetFormsetIDFromFile(returnToTransfer, credentials);
                // An empty id means the file could not be read with these credentials. A non-empty
                // id without the last-year token comes from another year and is cleared after the
                // alert.
                if (string.IsNullOrEmpty(lyFormsetID))
                {
                    ReportError("Uh-oh! We can't read the file you selected. Please make sure you've selected the right file and try again, or select \"Continue Without Transferring\" and we'll help you enter your info manually.");
                }
                else if (!lyFormsetID.Contains("2017"))
                {
                    ReportError(string.Format("Please select a {0} tax return to transfer.", "2017"));
                    lyFormsetID = string.Empty;
                }
                return lyFormsetID;
            }

            /// <summary>
            /// Static and publishes with a null sender, so any step can call it without a view
            /// model reference.
            /// </summary>
            private static void ReportError(string errorMsg)
            {
                AlertEventArgs eventArgs = new AlertEventArgs(
                    errorMsg,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt,
                    null, eventArgs);
            }

            /// <summary>
            /// Prompt for and obtain file credentials.
            /// </summary>
            /// <param name="transferFile"></param>
            /// <returns></returns>
            private bool TransferFileCredentials(string transferFile, ref AuthenticationCredentialsData credentials)
            {
                // Starts as true, and only an explicit refusal in the prompt sets it to false. It
                // also stays true for any authentication result other than CredentialsRequired,
                // for a null dialog result, and for a missing file, which is logged below.
                bool isValidCredentials = true;

                try
                {
                    // Authentication is tried first with the supplied credentials, and the dialog
                    // appears only when the file reports that credentials are required.
                    if (FileProtectionService.Instance.Authenticate(transferFile, credentials) == AuthenticationResultCode.CredentialsRequired)
                    {
                        // need to obtain the credentials from the user
                        var promptForCredentialsViewModel = new PromptForCredentialsViewModel(transferFile, credentials);
                        var promptForCredentialsView = new PromptForCredentialsView(promptForCredentialsViewModel);
                        var dialog = new Intuit.Dalvevik.Map.UI.Wpf.WpfDialogPromptProxy(promptForCredentialsView);
                        var result = UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, dialog, new System.EventArgs());
                        if (result != null)
                        {
                            // The result is cast to bool?, so the dialog handler must return a
                            // boolean or null; false means the user did not supply credentials.
                            if (true == (bool?)result)
                            {
                                // new credentials are found, exit and continue
                                credentials = promptForCredentialsViewModel.Credentials;
                            }
                            else
                            {
                                // unable to obtain credentials, do not try autoimport
                                isValidCredentials = false;
                            }
                        }
                    }
                }
                catch (FileNotFoundException e)
                {
                    Logger.Instance().Error(e);
                }
                return isValidCredentials;
            }
        }
    }
}
