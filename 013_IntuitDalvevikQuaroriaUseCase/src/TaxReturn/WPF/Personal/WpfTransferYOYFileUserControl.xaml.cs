/*
 * Lists the returns held by the TransferFilesViewModel in the DataContext so one can be picked for
 * transfer, and preselects one of them. When the control loads, TaxFileCollection is bound to
 * TransferListView before it is filled, so the view follows each added item. The return whose
 * display name matches the base name of the view model's TransferFilename is preselected,
 * otherwise the first one is. The control then scrolls to the list view's selected item, if there
 * is one.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel;
    using Service.TaxDataModel;

    public partial class WpfTransferYOYFileUserControl
    {
        public WpfTransferYOYFileUserControl()
        {
            InitializeComponent();
            TaxFileCollection = new ObservableCollection<TaxReturnFilterInfo>();
            Loaded += new RoutedEventHandler(WpfTransferYOYFileUserControl_Loaded);
        }

        void WpfTransferYOYFileUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TransferListView.ItemsSource = TaxFileCollection;
            PopulateTransferableReturnsList();
            if (TransferListView.SelectedItem != null)
            {
                TransferListView.ScrollIntoView(TransferListView.SelectedItem);
            }
        }

        internal void PopulateTransferableReturnsList()
        {
            var dataContext = this.DataContext as TransferFilesViewModel;
            
            if (null != dataContext)
            {
                if (dataContext.ReturnInfo.Count > 0)
                {
                    var n = 0;
                    var fileIndex = 0;
                    var found = false;
                    foreach (ReturnInfo currReturn in dataContext.ReturnInfo)
                    {
                        // Only the first match is taken, so later returns with the same name are
                        // ignored, and an empty TransferFilename skips matching entirely.
                        if (!found && !string.IsNullOrEmpty(dataContext.TransferFilename))
                        {
                            // The base name is the last path segment up to its first dot, so
                            // C:\Data\My.Return.tax gives My, which is then compared with
                            // DisplayName ignoring case.
                            var taxFIleArray = dataContext.TransferFilename.Split('\\');
                            var returnFileName = taxFIleArray.Last().Split('.').First();
                            if (returnFileName.ToLower().Equals(currReturn.DisplayName.ToLower()))
                            {
                                found = true;
                                fileIndex = n;
                            }
                        }
                        TaxFileCollection.Add(new TaxReturnFilterInfo(currReturn.DisplayName, currReturn.ModDate, currReturn.FileName));
                        n++;
                    }

                    // fileIndex lines up with TaxFileCollection because each return adds exactly
                    // one item, in the same order.
                    if (found)
                    {
                        dataContext.UserSelectedTransferFileFromGridView = TaxFileCollection.ElementAt(fileIndex);
                    }
                    else
                    {
                        dataContext.UserSelectedTransferFileFromGridView = TaxFileCollection.First();
                    }

                }
                else
                {
                    // With no returns, a single placeholder row is shown and no selection is made
                    // in the view model.
                    TaxFileCollection.Add(new TaxReturnFilterInfo("No Files Found", "", ""));
                }
            }
        }

        public ObservableCollection<TaxReturnFilterInfo> TaxFileCollection
        {
            get { return myTaxFileCollection; }
            set { myTaxFileCollection = value; }
        }

        private ObservableCollection<TaxReturnFilterInfo> myTaxFileCollection;
    }
}
