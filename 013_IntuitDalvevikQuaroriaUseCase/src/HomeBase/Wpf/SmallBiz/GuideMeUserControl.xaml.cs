/*
 * Hosts the business guide-me view but binds a new GroupSelectionSmallBizViewModel, the view model
 * type the group selection control uses; it labels itself "BusinessGuideMe".
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new GroupSelectionSmallBizViewModel().
    /// </summary>
    public partial class GuideMeUserControl : UserControl, IUserControlNavigation
    {
        public GuideMeUserControl()
        {
            this.InitializeComponent();
            // This is its own instance, so choices made here are not shared with the group
            // selection view's view model.
            this.DataContext = new GroupSelectionSmallBizViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessGuideMe"; }
        }
    }
}
