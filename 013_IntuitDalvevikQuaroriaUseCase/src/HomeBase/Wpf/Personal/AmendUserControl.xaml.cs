/*
 * WPF control code-behind that loads its XAML, binds it to a new AmendViewModel, and supplies a
 * fixed tag for IUserControlNavigation.
 */
using System.Windows;
using System.Windows.Controls;
using Intuit.Dalvevik.Common;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.Personal
{
	/// <summary>
	/// Interaction logic for AmendUserControl.xaml
	/// </summary>
    public partial class AmendUserControl : UserControl, IUserControlNavigation
    {		
		public AmendUserControl()
		{
			this.InitializeComponent();

            AmendViewModel vm = new AmendViewModel();
            this.DataContext = vm;
            
		}

        /// <summary>
        /// Virtual, so a derived control can override the fixed tag returned here.
        /// </summary>
        public virtual string LiveCommunityTag
        {
            get { return "AmendFiledReturn"; }
        }
	}
}
