/*
 * WPF control code-behind that loads its XAML, binds it to a new GroupSelectionViewModel, and
 * exposes a constant tag through IUserControlNavigation.
 */
using System.Windows;
using Intuit.Dalvevik.Common;
using System.Windows.Threading;
using System.Windows.Controls;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.Personal
{
	/// <summary>
    /// Interaction logic for GroupSelectionUserControl.xaml
	/// </summary>
    public partial class GroupSelectionUserControl : UserControl, IUserControlNavigation
    {
        public GroupSelectionUserControl()
		{
			this.InitializeComponent();

            GroupSelectionViewModel vm = new GroupSelectionViewModel();
            // Each instance gets its own view model, and the XAML bindings resolve against it once
            // it is assigned here.
            this.DataContext = vm;
		}

        #region public

        /// <summary>
        /// Not virtual, unlike the amend control's tag, so a subclass cannot override this value.
        /// </summary>
        public string LiveCommunityTag
        {
            get
            {
                return "GroupSelection";
            }
        }

        #endregion
    }
}
