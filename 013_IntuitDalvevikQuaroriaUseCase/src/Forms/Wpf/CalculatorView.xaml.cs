namespace Intuit.Dalvevik.Quaroria.UseCase.Forms.Wpf
{
    using System.Windows;

    /// <summary>
    /// The calculator window of forms mode (over a CalculatorViewModel).
    /// </summary>
    public partial class CalculatorView : Window
    {
        public CalculatorView()
        {
            this.InitializeComponent();
        }
    }
}
