/*
 * Hosts the view asking whether to import business information, over its own new
 * DoYouWantToImportBizInfoViewModel. It shares the "BusinessImport" tag with the other import
 * views.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new DoYouWantToImportBizInfoViewModel().
    /// </summary>
    public partial class DoYouWantToImportBizInfoUserControl : UserControl, IUserControlNavigation
    {
        public DoYouWantToImportBizInfoUserControl()
        {
            this.InitializeComponent();
            // A fresh view model per control, so an answer given here does not carry over to
            // another instance.
            this.DataContext = new DoYouWantToImportBizInfoViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "BusinessImport"; }
        }
    }
}
