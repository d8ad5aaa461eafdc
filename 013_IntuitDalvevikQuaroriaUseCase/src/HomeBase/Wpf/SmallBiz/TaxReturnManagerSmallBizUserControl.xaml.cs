namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The business edition's home screen view of new TaxReturnManagerSmallBizViewModel(): its
    /// returns (the grid panel) and Start.
    /// </summary>
    public partial class TaxReturnManagerSmallBizUserControl : UserControl, IUserControlNavigation
    {
        public TaxReturnManagerSmallBizUserControl()
        {
            this.InitializeComponent();
            this.DataContext = new TaxReturnManagerSmallBizViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessDialogWelcome"; }
        }
    }
}
