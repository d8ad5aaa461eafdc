namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.Personal
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new TaxReturnManagerIndividualViewModel().
    /// </summary>
    public partial class TaxReturnManagerUserControl : UserControl, IUserControlNavigation
    {
        public TaxReturnManagerUserControl()
        {
            this.InitializeComponent();
            this.DataContext = new TaxReturnManagerIndividualViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "Welcome"; }
        }
    }
}
