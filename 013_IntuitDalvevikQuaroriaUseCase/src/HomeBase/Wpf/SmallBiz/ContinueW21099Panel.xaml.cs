using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Intuit.Dalvevik.Common;
using Intuit.Dalvevik.Map.UI.Wpf;
using System.Windows.Controls;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel;
using Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.SmallBiz;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf.SmallBiz
{
    /// <summary>
    /// Interaction logic for ContinueW21099Panel.xaml
    /// </summary>
    public partial class ContinueW21099Panel : UserControl
    {
        ContinueW21099PanelViewModel vm = null;
        public ContinueW21099Panel()
        {
            this.InitializeComponent();

            vm = new ContinueW21099PanelViewModel();
            // The view model is the DataContext, so XAML bindings and the click handler use this
            // same instance.
            this.DataContext = vm;         
        }
        

        /// <summary>
        /// Event handler for expanding the Continue W-2 Return Expander
        /// </summary>
        private void ContinueW2PanelExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Deferred to background priority so the list exists and is laid out before it takes
            // keyboard focus.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => Keyboard.Focus(ContinueW21099ListView)));
        }

        /// <summary>
        /// Event handler to trigger the Continue W-2 Command to open the selected file
        /// </summary>
        /// <param name="sender">Object as the EventSource</param>
        /// <param name="e">An instance of RoutedEventArgs</param>
        private void ContinueW21099_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Clicks from anything but a Hyperlink are ignored.
            var source = sender as System.Windows.Documents.Hyperlink;
            if (null != source)
            {
                TRMFileInfoItem item = source.CommandParameter as TRMFileInfoItem;
                HighlightListItemAndExecuteCommand(ContinueW21099ListView, item, vm.ContinueReturnCommand);
            }
        }

        /// <summary>
        /// Highlight the file that had been clicked and then, at background
        /// priority, execute the related command that define when hyperlink in this 
        /// file is clicked
        /// </summary>
        private void HighlightListItemAndExecuteCommand(SortableListView listView, TRMFileInfoItem listItemSelected, ICommand command)
        {
            // Throws if ItemsSource is not an ObservableCollection<TRMFileInfoItem>; a null or
            // unlisted item causes no action.
            if ((listView.ItemsSource as ObservableCollection<TRMFileInfoItem>).Contains(listItemSelected))
            {
                // IndexOf returns the first match, so a duplicate entry highlights its first
                // occurrence.
                listView.SelectedIndex = (listView.ItemsSource as ObservableCollection<TRMFileInfoItem>).IndexOf(listItemSelected);
                // Queued at background priority so the selection is drawn before the command runs;
                // CanExecute is checked at run time.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                {
                    if (null != command && command.CanExecute(listItemSelected))
                    {
                        command.Execute(listItemSelected);
                    }
                }));
            }
        }
    }
}
