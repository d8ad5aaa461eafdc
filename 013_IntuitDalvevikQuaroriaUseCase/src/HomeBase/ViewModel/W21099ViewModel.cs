namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    using System.Windows.Input;
    using Intuit.Dalvevik.Map.Mediator;

    /// <summary>
    /// The W-2 / 1099 preparation view: starts a new W-2 / 1099 return.
    /// </summary>
    public class W21099ViewModel : HomeBaseCommonViewModel
    {
        public ICommand StartNewW21099ReturnCommand
        {
            get
            {
                return new RelayCommand(() => UseCaseMeditor.CommandMediator.Publish(
                    UseCaseCommands.NewTaxReturn, this, new NewTaxReturnEventArgs(TemplateIdConfig.TemplateIdW21099, TaxReturnMode.Normal)));
            }
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    /// <summary>
    /// The individual user's choice on the return type screen.
    /// </summary>
    public enum ReturnType
    {
        PrepareW21099,
        Return1099
    }
}
