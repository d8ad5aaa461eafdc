/*
 * Code-behind for the control that the home-base controller shows for the PrepareW21099 view; it
 * builds its layout and uses a new W21099ViewModel as its data context.
 */
using Intuit.Dalvevik.Quaroria.Service.Community;
using Intuit.Dalvevik.Quaroria.Service.Interview.Interview.WPF.Base;
using Intuit.Dalvevik.Quaroria.Service.Interview.Interview.WPF.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf {
  /// <summary>
  /// Interaction logic for W21099UserControl.xaml
  /// </summary>
  public partial class W21099UserControl : UserControl, IUserControlNavigation {
    public W21099UserControl() {
      InitializeComponent();

      W21099ViewModel viewModel = new W21099ViewModel();
      this.DataContext = viewModel;
    }

    /// <summary>
    /// The controller passes this fixed tag to the community service whenever this control becomes
    /// the shown content.
    /// </summary>
    public string LiveCommunityTag {
      get { return "BusinessW2_1099"; }
    }
  }
}
