using System;
using System.Windows;
using System.Windows.Input;
using Intuit.Dalvevik.Quaroria.Common;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Quaroria.Kernel.Logging;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Common;
using Intuit.Dalvevik.Quaroria.Persistence.Common.Outbox;
using Intuit.Dalvevik.Quaroria.Service.Analytics;
using Intuit.Dalvevik.Quaroria.Persistence.Tax;
using Intuit.Dalvevik.Quaroria.UseCase.Dialogs.Service;
using Intuit.Dalvevik.Quaroria.Persistence.Common;
using Intuit.Dalvevik.Quaroria.Service.Navigation;
using Intuit.Dalvevik.Quaroria.UseCase.CreditReview.ReportGeneration;
using Intuit.Dalvevik.Quaroria.UseCase.CreditReview.Services;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Dialogs;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Dialogs.Common;
using Intuit.Dalvevik.Quaroria.Service.Help;


namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    /// <summary>
    /// The view model class for the file list grid control in the main UI. It extends FileListIndividualBaseViewModel for sole use with 
    /// Individual Tax returns workflows.
    /// </summary>
    class TaxReturnManagerIndividualViewModel : FileListIndividualBaseViewModel
    {
    
        /// <summary>
        /// Setting key name only; the URL itself is read elsewhere.
        /// </summary>
        const string _TTALandingPageUrl = "OnLine.TTALandingPageUrl";
        private TtaBannerViewModel _ttaBannerViewModel;
        private AmazonQuickenOfferViewModel _amazonQuickenOfferViewModel;

        public TaxReturnManagerIndividualViewModel()
        {
            // Both defaults are set here because the auto-properties have no initial values and
            // would otherwise be null.
            ContinueButtonContent = "Continue";
            ToolTipContent = "Continue";
            // The banner and offer view models are built once per instance and exposed read-only,
            // so views always bind to the same objects.
            _ttaBannerViewModel = new TtaBannerViewModel("view", ContainsExistingReturns);
            _amazonQuickenOfferViewModel = new AmazonQuickenOfferViewModel("view", ContainsExistingReturns);
        }

        public TtaBannerViewModel TtaBannerViewModel => _ttaBannerViewModel;
        public AmazonQuickenOfferViewModel AmazonQuickenOfferViewModel => _amazonQuickenOfferViewModel;

        /// <summary>
        /// Created lazily in the getter and then reused, like the other navigation commands.
        /// </summary>
        RelayCommand myNavigateToAmendViewCommand = null;
        /// <summary>
        /// A Command method for invoking the Amend page/view in the UI
        /// </summary>
        public ICommand NavigateToAmendView
        {
            get
            {
                if (myNavigateToAmendViewCommand == null)
                {
                    myNavigateToAmendViewCommand = new RelayCommand(() =>
                    {
                        ExecuteNavigateToAmendView();
                    });
                }
                return myNavigateToAmendViewCommand;
            }
        }

        private void ExecuteNavigateToAmendView()
        {
            Logger.Instance().Trace("ExecuteNavigateToAmendView");
            // Raises the shared view-change event; the subscriber decides whether the Amend view
            // is shown.
            var args = new ActivateTRMViewEventArgs(TRMView.Amend);
            ActivateTRMView(this, args);
        }

        RelayCommand myNavigateToExtendViewCommand = null;
        /// <summary>
        /// A Command method for invoking the Extend page/view in the UI
        /// </summary>
        public ICommand NavigateToExtendView
        {
            get
            {
                if (myNavigateToExtendViewCommand == null)
                {
                    myNavigateToExtendViewCommand = new RelayCommand(() =>
                    {
                        ExecuteNavigateToExtendView();
                    });
                }
                return myNavigateToExtendViewCommand;
            }
        }

        private void ExecuteNavigateToExtendView()
        {
            Logger.Instance().Trace("ExecuteNavigateToExtendView");
            // Raises the shared view-change event; the subscriber decides whether the Extend view
            // is shown.
            var args = new ActivateTRMViewEventArgs(TRMView.Extend);
            ActivateTRMView(this, args);
        }

        /// <summary>
        /// Static, so the same prompt text is shared by every instance and the property only reads
        /// it.
        /// </summary>
        static String myExtensionFilingDatePrompt = "File an extension if you can't finish your return by April 17th.";

        /// <summary>
        /// A string for the message telling the user about the option for filing an extension
        /// </summary>
        public String ExtensionFilingDatePrompt
        {
            get { return myExtensionFilingDatePrompt; }
        }

        /// <summary>
        /// Gets and sets the label for the Continue button
        /// </summary>
        public string ContinueButtonContent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the tool tip for the Continue button
        /// </summary>
        public string ToolTipContent
        {
            get;
            set;
        }
       
    }
}
