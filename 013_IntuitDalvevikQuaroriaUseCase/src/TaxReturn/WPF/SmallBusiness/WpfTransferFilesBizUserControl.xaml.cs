/*
 * Lists the returns held by the TransferFilesViewModel in the DataContext when the control loads,
 * binding TaxFileCollection to TransferListView first so that added items appear. The first return
 * is always preselected, and TransferFileSelected tells the view model whether any real return
 * exists.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.SmallBusiness
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel;
    using Service.TaxDataModel;

    public partial class WpfTransferFilesBizUserControl
    {
        public WpfTransferFilesBizUserControl()
        {
            InitializeComponent();
            TaxFileCollection = new ObservableCollection<TaxReturnFilterInfo>();
            Loaded += new RoutedEventHandler(WpfTransferFilesBizUserControl_Loaded);
        }

        internal void WpfTransferFilesBizUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TransferListView.ItemsSource = TaxFileCollection;
            PopulateTransferableReturnsList();
        }

        internal void PopulateTransferableReturnsList()
        {
            var dataContext = this.DataContext as TransferFilesViewModel;

            if (null != dataContext)
            {
                if (dataContext.ReturnInfo.Count > 0)
                {
                    foreach (ReturnInfo currReturn in dataContext.ReturnInfo)
                    {
                        // Each ReturnInfo becomes one row carrying its display name, modification
                        // date and file name.
                        TaxFileCollection.Add(new TaxReturnFilterInfo(currReturn.DisplayName, currReturn.ModDate, currReturn.FileName));
                    }
                    // The flag is set before the selection, and First cannot throw here because
                    // the loop has added at least one item.
                    dataContext.TransferFileSelected = true;
                    dataContext.UserSelectedTransferFileFromGridView = TaxFileCollection.First();
                }
                else
                {
                    // The placeholder row has an empty date and file name, and no selection is set
                    // on the view model.
                    TaxFileCollection.Add(new TaxReturnFilterInfo("No Files Found", "", ""));
                    dataContext.TransferFileSelected = false;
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
