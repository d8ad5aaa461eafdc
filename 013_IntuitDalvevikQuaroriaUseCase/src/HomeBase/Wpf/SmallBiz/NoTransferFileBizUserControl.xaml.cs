/*
 * Hosts the business view shown when no transfer file is found, over its own new
 * NoTransferFileBizViewModel, and labels itself "BusinessTransfer" for IUserControlNavigation.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new NoTransferFileBizViewModel().
    /// </summary>
    public partial class NoTransferFileBizUserControl : UserControl, IUserControlNavigation
    {
        public NoTransferFileBizUserControl()
        {
            this.InitializeComponent();
            // A fresh view model per control, so nothing set here carries over to another
            // instance.
            this.DataContext = new NoTransferFileBizViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessTransfer"; }
        }
    }
}
