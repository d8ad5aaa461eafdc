namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.WPF.Personal
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel;

    /// <summary>
    /// Shown while the transfer finishes: once shown, it has the view model complete the
    /// transfer (TransferProgressCompleted).
    /// </summary>
    public partial class WpfTransferProgressUserControl : UserControl, ITaxReturnProgress
    {
        public WpfTransferProgressUserControl()
        {
            this.InitializeComponent();
            this.Loaded += (sender, e) => this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                (this.DataContext as TransferFilesViewModel)?.TransferProgressCompleted()));
        }

        public bool PDFTransfer { get; set; }
    }
}
