/*
 * Hosts the view shown when no QB file is found, over its own new NoQBFileFoundViewModel. It
 * shares the "BusinessImport" tag with the other import views.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new NoQBFileFoundViewModel().
    /// </summary>
    public partial class NoQBFileFoundUserControl : UserControl, IUserControlNavigation
    {
        public NoQBFileFoundUserControl()
        {
            this.InitializeComponent();
            // A fresh view model per control; none is shared with the other import views.
            this.DataContext = new NoQBFileFoundViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessImport"; }
        }
    }
}
