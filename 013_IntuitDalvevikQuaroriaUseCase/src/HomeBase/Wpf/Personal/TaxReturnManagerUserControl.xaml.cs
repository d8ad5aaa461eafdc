namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.Personal
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Map.UI.Wpf;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal;
    using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

    /// <summary>
    /// The home screen view of new TaxReturnManagerIndividualViewModel().
    /// </summary>
    public partial class TaxReturnManagerUserControl : UserControl, IUserControlNavigation
    {
        public TaxReturnManagerUserControl()
        {
            this.InitializeComponent();
            this.DataContext = new TaxReturnManagerIndividualViewModel();
        }

        public string LiveCommunityTag
        {
            get { return "Welcome"; }
        }

        /// <summary>
        /// Deletes the selected return once the user confirms: from the list, and its file too when
        /// chosen; the view model (which the return manager listens to) then reads the list again.
        /// </summary>
        private void DeleteClick(object sender, RoutedEventArgs e)
        {
            FileListViewModel viewModel = (FileListViewModel)this.DataContext;
            TRMFileInfoItem selected = viewModel.SelectedReturn;
            if (selected == null)
            {
                return;
            }

            DeleteReturnConfirmationDialog dialog = new DeleteReturnConfirmationDialog(selected.FullFileName);
            if (true.Equals(UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DialogPrompt, new WpfDialogPromptProxy(dialog), EventArgs.Empty)))
            {
                UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.DeleteTaxReturn, this, new DeleteTaxReturnEventArgs(dialog.TaxReturnFile, null, dialog.DeleteFile));
                viewModel.RefreshExistingReturns();
            }
        }
    }
}
