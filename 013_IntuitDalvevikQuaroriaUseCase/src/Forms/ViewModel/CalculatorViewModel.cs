/*
 * Evaluates the text in Expression when EvaluateCommand runs and shows the rounded number, or
 * "Error", through Result; only Result raises a change notice, so the view is not told when
 * Expression changes.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.Forms.ViewModel
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Windows.Input;
    using Intuit.Dalvevik.Map.Mediator;
    using Intuit.Dalvevik.Map.ViewModel;

    /// <summary>
    /// The calculator: evaluates an arithmetic expression (+ - * / and parentheses).
    /// </summary>
    public class CalculatorViewModel : ViewModelBase
    {
        private string result;

        public string Expression { get; set; }

        public string Result
        {
            get
            {
                return this.result;
            }

            private set
            {
                this.result = value;
                this.OnPropertyChanged("Result");
            }
        }

        public ICommand EvaluateCommand
        {
            get { return new RelayCommand(this.Evaluate); }
        }

        public void Evaluate()
        {
            try
            {
                // DataTable.Compute parses the ADO.NET expression syntax; the null filter means no
                // table rows take part.
                object value = new DataTable().Compute(this.Expression, null);
                // Rounds to at most two decimals with no trailing zeros: "10.0/4" gives 2.5, shown
                // as "2.5", and "1.0/3" gives 0.333…, shown as "0.33".
                this.Result = Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("0.##", CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is EvaluateException || e is SyntaxErrorException || e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // Only the listed parse, conversion and overflow failures become "Error"; any
                // other exception leaves this method.
                this.Result = "Error";
            }
        }
    }
}
