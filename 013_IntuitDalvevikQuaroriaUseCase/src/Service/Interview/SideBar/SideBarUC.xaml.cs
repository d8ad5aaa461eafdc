namespace Intuit.Dalvevik.Quaroria.Service.Interview.Interview.WPF.SideBar
{
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.Service.Interview.Interview.ViewModel;

    /// <summary>
    /// The interview's side bar: expanded or collapsed, over the SideBarViewModel.
    /// </summary>
    public partial class SideBarUC : UserControl
    {
        public SideBarUC()
        {
            this.InitializeComponent();
            this.DataContext = new SideBarViewModel();
        }
    }

    /// <summary>The side bar opened: the topics of the interview.</summary>
    public class SideBarExpandedUC : UserControl
    {
    }

    /// <summary>The side bar folded away.</summary>
    public class SideBarCollapsedUC : UserControl
    {
    }
}
