/*
 * Hosts the individual registration view. It hands itself to RegistrationIndividualViewModel as
 * the view model's navigation and labels itself "Registration".
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.Personal
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new RegistrationIndividualViewModel(this).
    /// </summary>
    public partial class RegistrationIndividualUserControl : UserControl, IUserControlNavigation
    {
        public RegistrationIndividualUserControl()
        {
            this.InitializeComponent();
            // Passing this gives the view model the control's IUserControlNavigation, so the view
            // model can read the "Registration" tag through it.
            this.DataContext = new RegistrationIndividualViewModel(this);
        }

        public string LiveCommunityTag
        {
            get { return "Registration"; }
        }
    }
}
