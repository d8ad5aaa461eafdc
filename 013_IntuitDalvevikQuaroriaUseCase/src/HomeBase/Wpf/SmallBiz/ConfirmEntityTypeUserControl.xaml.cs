/*
 * Hosts the business entity type confirmation view over its own new ConfirmEntityTypeViewModel and
 * labels itself "BusinessEntityType" for IUserControlNavigation.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new ConfirmEntityTypeViewModel().
    /// </summary>
    public partial class ConfirmEntityTypeUserControl : UserControl, IUserControlNavigation
    {
        public ConfirmEntityTypeUserControl()
        {
            this.InitializeComponent();
            // A fresh view model per control, so nothing entered here carries over to another
            // instance.
            this.DataContext = new ConfirmEntityTypeViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessEntityType"; }
        }
    }
}
