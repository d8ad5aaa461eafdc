/*
 * Code-behind for a control that builds its layout and then uses a new AmendViewModel as its data
 * context; it reports the fixed community tag "AmendFiledReturn".
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf {
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;
  using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;


  /// <summary>
  /// Interaction logic for AmendSKUUserControl.xaml
  /// </summary>
  public partial class AmendSKUUserControl : UserControl, IUserControlNavigation {
    public AmendSKUUserControl() {
      InitializeComponent();

      AmendViewModel viewModel = new AmendViewModel();
      DataContext = viewModel;
    }

    /// <summary>
    /// Virtual, so a derived control can report a different tag.
    /// </summary>
    public virtual string LiveCommunityTag {
      get { return "AmendFiledReturn"; }
    }
  }
}
