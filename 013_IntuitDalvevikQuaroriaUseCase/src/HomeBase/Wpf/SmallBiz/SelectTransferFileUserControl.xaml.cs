/*
 * Hosts the transfer-file view as a WPF control: the constructor loads the XAML, then binds a new
 * SelectTransferFileViewModel, and LiveCommunityTag answers the fixed tag "BusinessTransfer".
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new SelectTransferFileViewModel().
    /// </summary>
    public partial class SelectTransferFileUserControl : UserControl, IUserControlNavigation
    {
        public SelectTransferFileUserControl()
        {
            this.InitializeComponent();
            // Each control builds its own view model, so two instances of this view never share
            // state.
            this.DataContext = new SelectTransferFileViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessTransfer"; }
        }
    }
}
