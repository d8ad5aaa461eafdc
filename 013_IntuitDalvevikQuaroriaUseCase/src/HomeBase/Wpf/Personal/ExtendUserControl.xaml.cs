/*
 * Hosts the home screen's extend view over its own new ExtendViewModel and labels itself
 * "FileExtension" for code that reads views through IUserControlNavigation.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.Personal
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new ExtendViewModel().
    /// </summary>
    public partial class ExtendUserControl : UserControl, IUserControlNavigation
    {
        public ExtendUserControl()
        {
            this.InitializeComponent();
            // Each control gets a fresh view model; none is shared with other views.
            this.DataContext = new ExtendViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "FileExtension"; }
        }
    }
}
