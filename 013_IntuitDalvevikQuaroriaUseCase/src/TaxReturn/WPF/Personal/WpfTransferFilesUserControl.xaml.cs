namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal
{
    using System.Windows.Controls;

    /// <summary>
    /// A screen of the transfer of last year's return (over TransferFilesViewModel, its buttons go
    /// to ActionCommand).
    /// </summary>
    public partial class WpfTransferFilesUserControl : UserControl
    {
        public WpfTransferFilesUserControl()
        {
            this.InitializeComponent();
        }
    }
}
