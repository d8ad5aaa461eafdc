/*
 * Hosts the QB question view over its own new DoYouUseQBViewModel. Its tag "BusinessImport" is
 * also used by three other import views, so the tag alone does not tell them apart.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new DoYouUseQBViewModel().
    /// </summary>
    public partial class DoYouUseQBUserControl : UserControl, IUserControlNavigation
    {
        public DoYouUseQBUserControl()
        {
            this.InitializeComponent();
            // A fresh view model per control; none is shared with the other import views.
            this.DataContext = new DoYouUseQBViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessImport"; }
        }
    }
}
