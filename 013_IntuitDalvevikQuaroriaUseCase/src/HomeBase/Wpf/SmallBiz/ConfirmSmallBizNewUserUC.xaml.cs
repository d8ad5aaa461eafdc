/*
 * Hosts the confirmation view for a new business user over its own new
 * ConfirmSmallBizNewUserViewModel and labels itself "BusinessNewUser" for IUserControlNavigation.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new ConfirmSmallBizNewUserViewModel().
    /// </summary>
    public partial class ConfirmSmallBizNewUserUC : UserControl, IUserControlNavigation
    {
        public ConfirmSmallBizNewUserUC()
        {
            this.InitializeComponent();
            // A fresh view model per control, so nothing entered here carries over to another
            // instance.
            this.DataContext = new ConfirmSmallBizNewUserViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessNewUser"; }
        }
    }
}
