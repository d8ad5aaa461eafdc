/*
 * Lets the user pick a return type, then either starts a new 1040 return or switches the manager
 * to the W-2/1099 preparation view. The selection is a bindable property that raises change
 * notification, and the command reads it only when it runs, so the view must set it before
 * invoking the command.
 */
using System.Windows.Input;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.UseCase.Fixup;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    public class GroupSelectionViewModel : TaxReturnManagerBaseViewModel
    {
        #region private members
        private ReturnType myReturnType;
        private W21099ViewModel myW21099ViewModel;
        private RelayCommand myNavigateFromGroupSelectView;
        #endregion

        public GroupSelectionViewModel()
            : base()
        {
            // Created once per instance and exposed read-only through W21099VM for the view to
            // bind to.
            this.myW21099ViewModel = new W21099ViewModel();
        }

        public ReturnType ReturnTypeSelection
        {
            get
            {
                return myReturnType;
            }
            set
            {
                myReturnType = value;
                // Raised on every set, even when the value is unchanged.
                OnPropertyChanged("ReturnTypeSelection");
            }
        }

        public W21099ViewModel W21099VM
        {
            get
            {
                return myW21099ViewModel;
            }
        }

        /// <summary>
        /// Execute Navigation to Profile Edit View
        /// </summary>
        public ICommand NavigateFromReturnTypeSelectView
        {
            get
            {
                if (this.myNavigateFromGroupSelectView == null)
                {
                    this.myNavigateFromGroupSelectView = new RelayCommand(() => this.ExecuteNavigateFromReturnTypeSelectView());
                }
                return this.myNavigateFromGroupSelectView;
            }
        }

        private void ExecuteNavigateFromReturnTypeSelectView()
        {
            Logger.Instance().Trace("ExecuteNavigateFromReturnTypeSelectView");

            // Return1099 publishes a NewTaxReturn command for the 1040 template in Normal mode;
            // every other value, including the enum's default before anything is selected,
            // activates the PrepareW21099 view.
            if (this.ReturnTypeSelection == ReturnType.Return1099)
            {
                NewTaxReturnEventArgs eventArgs = new NewTaxReturnEventArgs(TemplateIdConfig.TemplateId1040, TaxReturnMode.Normal);
                UseCase.UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.NewTaxReturn, this, eventArgs);
            }
            else
            {
                ActivateTRMViewEventArgs args = new ActivateTRMViewEventArgs(TRMView.PrepareW21099);
                ActivateTRMView(this, args);
            }
        }
    }
}
