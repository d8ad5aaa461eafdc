namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;

    /// <summary>
    /// The home screen: the side bar and the current view (HomeBaseViewModel.ViewContent).
    /// </summary>
    public partial class HomeBaseUserControl : UserControl
    {
        public HomeBaseUserControl()
        {
            this.InitializeComponent();
            this.DataContext = new HomeBaseViewModel();
        }
    }
}
