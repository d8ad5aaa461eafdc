using Intuit.Dalvevik.Common;
using Intuit.Dalvevik.Map.UI.Wpf;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    /// <summary>
    /// Interaction logic for TRMFileGridPanelSmallBiz.xaml
    /// </summary>
    public partial class TRMFileGridPanelSmallBiz : UserControl, IUserControlNavigation
    {
        /// <summary>
        /// The commands are read from this view model, but it is never assigned to DataContext
        /// here, so XAML bindings do not see this instance.
        /// </summary>
        TaxReturnManagerSmallBizViewModel vm = null;

        public TRMFileGridPanelSmallBiz()
        {
            InitializeComponent();
            vm = new TaxReturnManagerSmallBizViewModel();
        }

        #region public

        /// <summary>
        /// Topic tag for the help community; virtual so derived panels can supply their own.
        /// </summary>
        public virtual string LiveCommunityTag
        {
            get { return "BusinessDialogWelcome"; }
        }

        #endregion

        #region eventHandler

        /// <summary>
        /// Event handler for expanding Continue Return Panel
        /// </summary>
        private void ContinueOnReturnTitle_Expanded(object sender, RoutedEventArgs e)
        {
            // Focus is deferred to background priority so the expander has finished laying out its
            // content and the list view can accept keyboard focus.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => 
               Keyboard.Focus(ContinueReturnListView)));  
        }

        /// <summary>
        /// Event handler for expanding Amend Return Panel
        /// </summary>
        private void AmendReturnExpander_Expanded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => 
                Keyboard.Focus(AmendReturnListView)));
        }

        /// <summary>
        /// Event handler for expanding File Extension Panel
        /// </summary>
        private void FileExtensionPanelExpander_Expanded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => 
                Keyboard.Focus(ExtendReturnListView)));
        }

        /// <summary>
        /// Event handler when ContinueReturnListView is loaded
        /// </summary>
        private void ContinueReturnListView_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(ContinueReturnListView);            
        }

        /// <summary>
        /// Highlight the file that had been clicked and then, at background
        /// priority, execute the related command that define when hyperlink in this 
        /// file is clicked
        /// </summary>
        private void HighlightListItemAndExecuteCommand(SortableListView listView, TRMFileInfoItem listItemSelected, ICommand command)
        {
            // Throws NullReferenceException if ItemsSource is not an
            // ObservableCollection<TRMFileInfoItem>; a null item or one not in the list does
            // nothing.
            if ((listView.ItemsSource as ObservableCollection<TRMFileInfoItem>).Contains(listItemSelected))
            {
                // With duplicate entries IndexOf picks the first match, so the highlighted row may
                // differ from the clicked one.
                listView.SelectedIndex = (listView.ItemsSource as ObservableCollection<TRMFileInfoItem>).IndexOf(listItemSelected);
                // The command runs at background priority so the selection highlight is rendered
                // before the command starts.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                {
                    // CanExecute is checked only when the queued action runs, not at click time.
                    if (null != command && command.CanExecute(listItemSelected))
                    {
                        command.Execute(listItemSelected);
                    }
                }));
            }
        }

        /// <summary>
        /// Event handler to trigger the Continue Return Command to open the selected file
        /// </summary>
        /// <param name="sender">Object as the EventSource</param>
        /// <param name="e">An instance of RoutedEventArgs</param>
        private void ContinueReturnListView_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Only Hyperlink senders are handled; any other sender is ignored.
            var source = sender as System.Windows.Documents.Hyperlink;
            if (null != source)
            {
                // A CommandParameter that is not a TRMFileInfoItem becomes null, and the helper
                // then does nothing.
                var item = source.CommandParameter as TRMFileInfoItem;
                HighlightListItemAndExecuteCommand(ContinueReturnListView, item, vm.ContinueReturnCommand);               
            }
        }

        /// <summary>
        /// Event handler to trigger the AmendReturnCommand to open the selected file
        /// </summary>
        /// <param name="sender">Object as the EventSource</param>
        /// <param name="e">An instance of RoutedEventArgs</param>
        private void AmendReturn_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var source = sender as System.Windows.Documents.Hyperlink;
            if (null != source)
            {
                var item = source.CommandParameter as TRMFileInfoItem;
                HighlightListItemAndExecuteCommand(AmendReturnListView, item, vm.AmendReturnCommand);                
            }
        }

        /// <summary>
        /// Event handler to trigger the execute ExtendReturn Command to open the selected file
        /// </summary>
        /// <param name="sender">Object as the EventSource</param>
        /// <param name="e">An instance of RoutedEventArgs</param>
        private void ExtendReturn_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var source = sender as System.Windows.Documents.Hyperlink;
            if (null != source)
            {
                var item = source.CommandParameter as TRMFileInfoItem;
                HighlightListItemAndExecuteCommand(ExtendReturnListView, item, vm.ExtendReturnCommand);               
            }
        }

        #endregion
    }
}
