/*
 * Base for the amend and extend views: its command publishes a NewTaxReturn request for the 1040
 * template in whatever mode GetReturnMode returns, which AmendViewModel and ExtendViewModel
 * override to Amend and Extend.
 */
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel.Models.Profile.API;
using System.Windows.Input;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Quaroria.UseCase.EventArguments;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    public class AmendExtendBaseViewModel : FileListIndividualBaseViewModel
    {
        #region members
        private RelayCommand myStartNew1040ReturnCommand;
        #endregion

        /// <summary>
        /// Execute start new 1040 return command
        /// </summary>
        public ICommand StartNew1040ReturnCommand
        {
            get
            {
                if (myStartNew1040ReturnCommand == null)
                {
                    // Built once on first access and reused by every binding.
                    myStartNew1040ReturnCommand = new RelayCommand(() => this.ExecuteStartNew1040ReturnCommand());
                }
                return myStartNew1040ReturnCommand;
            }
        }

        private void ExecuteStartNew1040ReturnCommand()
        {
            // GetReturnMode is virtual, so the mode comes from the concrete subclass at click
            // time.
            var eventArgs = new NewTaxReturnEventArgs(TemplateIdConfig.TemplateId1040, this.GetReturnMode());
            UseCase.UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.NewTaxReturn, this, eventArgs);
        }
    }
}
