/*
 * Backs the business-type selection screen. The selection properties record the chosen ReturnType,
 * refresh a recommended form label and clear any warning, and the commands navigate back, to the
 * Guide Me view, or onward. Moving on checks the stored return type: no choice raises a warning
 * alert, Schedule C opens its own view, and every other type is mapped to a template id and
 * published as a new tax return command. Before publishing, it records an entity-override metric
 * when business info is being imported, or resets the shared import context when it is not. The
 * Guide Me exit shares the same onward handler.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.UI;

using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks;
using Intuit.Dalvevik.Quaroria.Service.Import.Util;
using Intuit.Dalvevik.Quaroria.Service.Import;
using Intuit.Dalvevik.Quaroria.Service.Import.IM_File;
using Intuit.Dalvevik.Quaroria.UseCase.Commands;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewControls.SmallBiz;
using Intuit.Dalvevik.Quaroria.UseCase.UserManager;
using Intuit.Dalvevik.Quaroria.UseCase.Extensions;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz.EformPickers;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz
{
    public class GroupSelectionSmallBizViewModel : TaxReturnManagerBaseViewModel
    {
        /// <summary>
        /// The getters create these commands lazily and cache them here, so every binding gets the
        /// same instance.
        /// </summary>
        private RelayCommand myNavigateFromGroupSelectView;
        private RelayCommand myNavigateToGuideMeView;
        private RelayCommand myNavigateFromGuideMeView;

        private string myGroupSelectionWarningMessage;
        public string GroupSelectionWarningMessage
        {
            get { return myGroupSelectionWarningMessage; }
            set
            {
                myGroupSelectionWarningMessage = value;
                OnPropertyChanged("GroupSelectionWarningMessage");
                // Visibility follows the message: null or empty collapses the warning and any text
                // shows it, so clearing the message also hides the banner.
                ShowGroupSelectionWarningVisibility = string.IsNullOrEmpty(myGroupSelectionWarningMessage) ?
                    Visibility.Collapsed : Visibility.Visible;
            }
        }

        private Visibility myShowGroupSelectionWarningVisibility;
        public Visibility ShowGroupSelectionWarningVisibility
        {
            get { return myShowGroupSelectionWarningVisibility; }
            set
            {
                myShowGroupSelectionWarningVisibility = value;
                OnPropertyChanged("ShowGroupSelectionWarningVisibility");
            }
        }

        private string myRecommendedFormsetText;
        public string RecommendedFormsetText
        {
            get { return myRecommendedFormsetText; }
            set
            {
                myRecommendedFormsetText = value;
                OnPropertyChanged("RecommendedFormsetText");
                // Only an exact empty string collapses the label. SetRecommendedFormsetText always
                // assigns either a form label or string.Empty, so each of its cases maps to
                // Visible or Collapsed.
                RecommendedFormsetVisibility = RecommendedFormsetText == string.Empty ?
                    Visibility.Collapsed : Visibility.Visible;
            }
        }

        private Visibility myRecommendedFormsetVisibility;
        public Visibility RecommendedFormsetVisibility
        {
            get { return myRecommendedFormsetVisibility; }
            set
            {
                myRecommendedFormsetVisibility = value;
                OnPropertyChanged("RecommendedFormsetVisibility");
            }
        }

        private ReturnType myReturnType;

        /// <summary>
        /// This is used to set the ReturnType attribute of a new tax return.
        /// </summary>
        public ReturnType ReturnTypeSelection
        {
            get { return myReturnType; }

            set
            {
                // Picking an estate/trust return clears the small-business flag, and the reverse
                // link lives in SmallBusinessReturnSelection. The two setters cannot loop, because
                // that setter only writes NO_SELECTION, which is not FORM_1041.
                if (value == ReturnType.FORM_1041)
                {
                    SmallBusinessReturnSelection = false;
                }
                myReturnType = value;
                OnPropertyChanged("ReturnTypeSelection");
                // Each new selection refreshes the label and clears an old warning. For example,
                // FORM_1120S gives "Form 1120-S, S-Corporation" and an empty warning, which
                // collapses the banner.
                SetRecommendedFormsetText(myReturnType);
                GroupSelectionWarningMessage = string.Empty;
            }
        }

        private bool mySmallBusinessReturnSelection;

        public bool SmallBusinessReturnSelection
        {
            get { return mySmallBusinessReturnSelection; }

            set
            {
                mySmallBusinessReturnSelection = value;

                // Checking the small-business option withdraws any return type choice, and the
                // nested setter then blanks the recommended label. Continue would then warn until
                // a type is picked again.
                if (value)
                    ReturnTypeSelection = ReturnType.NO_SELECTION;

                OnPropertyChanged("SmallBusinessReturnSelection");
            }
        }

        private RelayCommand myNavigateToPreviousViewCommand;

        public ICommand NavigateToPreviousView
        {
            get
            {
                if (myNavigateToPreviousViewCommand == null)
                    myNavigateToPreviousViewCommand = new RelayCommand(() => ExecuteNavigateToPreviousView());
                return myNavigateToPreviousViewCommand;
            }
        }

        private void ExecuteNavigateToPreviousView()
        {
            Logger.Instance().Trace("ExecuteNavigateToPreviousView");

            // PopToPreviousView asks the base view activation to go back to the screen shown
            // before this one.
            var args = new ActivateTRMViewEventArgs(TRMView.PopToPreviousView);
            base.ActivateTRMView(this, args);
        }

        public ICommand NavigateFromGroupSelectView
        {
            get
            {
                if (myNavigateFromGroupSelectView == null)
                    myNavigateFromGroupSelectView = new RelayCommand(() => ExecuteNavigateFromGroupSelectView());
                return myNavigateFromGroupSelectView;
            }
        }

        /// <summary>
        /// This function adds the meta data depending on the selection from group
        /// and then navigates to the corresponding group hub
        /// </summary>
        private void ExecuteNavigateFromGroupSelectView()
        {
            Logger.Instance().Trace("ExecuteNavigateFromGroupSelectView");

            // The warning text is stored first so the banner appears, then the same text is shown
            // as an alert. No return is created on this path.
            if (myReturnType == ReturnType.NO_SELECTION)
            {
                GroupSelectionWarningMessage =
                    Properties.Resources.GroupSelectionWarning;
                ReportError(GroupSelectionWarningMessage);
                return;
            }
            // Schedule C creates no return here and goes to its own view instead.
            if (myReturnType == ReturnType.FORM_SCHEDULE_C)
            {
                var args1 = new ActivateTRMViewEventArgs(TRMView.ScheduleC);
                base.ActivateTRMView(this, args1);
                return;
            }
            // Every other type gets a template id, and types that getTemplateId does not list fall
            // back to the 1065 template.
            string templateId = getTemplateId(myReturnType);

            // OTS metrics for LBQ - Entity Override, e.g. 1065 to S-Corp
            var importSvc = Ioc.TryResolve<IImportService>();
            // The metric is sent only when the service resolved, business info is being imported
            // and a company was selected. It pairs the company's tax form with the template id the
            // user ended up with.
            if (importSvc != null && importSvc.LeadByQBContext.ImportBizInfoFromQB && importSvc.LeadByQBContext.SelectedCompanyInfo != null)
            {
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms["BusinessTypeImportedFromQB"] = importSvc.LeadByQBContext.SelectedCompanyInfo.TaxForm;
                parms["BusinessTypeSelectedByUser"] = templateId;
                var metricsArgs = new MetricsAggregatorEventArgs("LBQ.EntityOverride", parms);
                UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null, metricsArgs);
            }

            // We are reseting the Lead By QBContext if the user unchecks the Import biz info from QB box to get the latest Reports.
            if (importSvc != null && !importSvc.LeadByQBContext.ImportBizInfoFromQB)
            {
                importSvc.LeadByQBContext.Reset();
            }

            // The new return is opened in Normal mode by publishing NewTaxReturn with this view
            // model as sender.
            var args = new NewTaxReturnEventArgs(templateId, TaxReturnMode.Normal);
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.NewTaxReturn, this, args);
        }

        public ICommand NavigateToGuideMeView
        {
            get
            {
                if (myNavigateToGuideMeView == null)
                    myNavigateToGuideMeView = new RelayCommand(() => ExecuteNavigateToGuideMeView());
                return myNavigateToGuideMeView;
            }
        }

        /// <summary>
        /// Navigates to the Guide Me overview page
        /// </summary>
        private void ExecuteNavigateToGuideMeView()
        {
            Logger.Instance().Trace("NavigateToGuideMeView");
            var args = new ActivateTRMViewEventArgs(TRMView.GuideMe);
            base.ActivateTRMView(this, args);
        }

        public ICommand NavigateFromGuideMeView
        {
            get
            {
                // Leaving Guide Me runs the same handler as leaving group selection, so the stored
                // return type drives the outcome from either screen.
                if (myNavigateFromGuideMeView == null)
                    myNavigateFromGuideMeView = new RelayCommand(() => ExecuteNavigateFromGroupSelectView());
                return myNavigateFromGuideMeView;
            }
        }

        /// <summary>
        /// Description:
        /// This function checks the return type and accordingly gets the template id.
        /// </summary>

        private string getTemplateId(ReturnType returnType)
        {
            // FORM_1065LLC and FORM_1065PT share the 1065 template. NO_SELECTION and
            // FORM_SCHEDULE_C return earlier in the handler, and any other unlisted value falls
            // through to the 1065 template below.
            switch (returnType)
            {
                case ReturnType.FORM_1041: return TemplateIdConfig.TemplateId1041;

                case ReturnType.FORM_1065LLC:
                case ReturnType.FORM_1065PT: return TemplateIdConfig.TemplateId1065;

                case ReturnType.FORM_1120: return TemplateIdConfig.TemplateId1120;

                case ReturnType.FORM_1120S: return TemplateIdConfig.TemplateId1120S;
            }
            return TemplateIdConfig.TemplateId1065;
        }

        private void SetRecommendedFormsetText(ReturnType returnType)
        {
            Logger.Instance().Trace(string.Format("ExecuteSelectBusinessTypeCommand command handler. Param: {0}", returnType));
            // The two 1065 variants share one label. Any unmatched value, such as NO_SELECTION,
            // blanks the text, which also collapses the label through its setter.
            switch (returnType)
            {
                case ReturnType.FORM_1065LLC:
                case ReturnType.FORM_1065PT:
                    RecommendedFormsetText = "Form 1065, Partnership";
                    break;
                case ReturnType.FORM_1120S:
                    RecommendedFormsetText = "Form 1120-S, S-Corporation";
                    break;
                case ReturnType.FORM_1120:
                    RecommendedFormsetText = "Form 1120, Corporation";
                    break;
                case ReturnType.FORM_1041:
                    RecommendedFormsetText = "Form 1041, Estate/Trust";
                    break;
                default:
                    RecommendedFormsetText = string.Empty;
                    break;
            }
        }

        private static void ReportError(string errorMsg)
        {
            // The alert shows an OK button and an exclamation icon and is published with no
            // sender. The method is static because it uses no instance state.
            var metricsArgs = new AlertEventArgs(errorMsg, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, null, metricsArgs);
        }
    }
}
