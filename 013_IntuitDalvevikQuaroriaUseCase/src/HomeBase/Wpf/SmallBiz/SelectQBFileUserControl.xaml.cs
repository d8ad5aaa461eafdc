/*
 * Hosts the view for picking a QB file, over its own new SelectQBFileViewModel. It shares the
 * "BusinessImport" tag with the other import views.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new SelectQBFileViewModel().
    /// </summary>
    public partial class SelectQBFileUserControl : UserControl, IUserControlNavigation
    {
        public SelectQBFileUserControl()
        {
            this.InitializeComponent();
            // A fresh view model per control; none is shared with the other import views.
            this.DataContext = new SelectQBFileViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessImport"; }
        }
    }
}
