namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The business edition's choice of the kind of return, over new GroupSelectionSmallBizViewModel().
    /// </summary>
    public partial class GroupSelectionSmallBizUserControl : UserControl, IUserControlNavigation
    {
        public GroupSelectionSmallBizUserControl()
        {
            this.InitializeComponent();
            this.DataContext = new GroupSelectionSmallBizViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "GroupSelection"; }
        }
    }
}
