using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.Wpf {
  /// <summary>
  /// Interaction logic for DeleteReturnConfirmationDialog.xaml
  /// </summary>
  public partial class DeleteReturnConfirmationDialog : Window {

    #region public methods

    public string TaxReturnFile { get; set; }
    public bool DeleteFile { get; set; }
    #endregion public methods

    #region constructor
    public DeleteReturnConfirmationDialog(string fileName) {
      InitializeComponent();
      // show the file name without the path at the end;
      TaxReturnFile = fileName;
      // Path.GetFileName throws on paths containing invalid characters. A null fileName shows
      // empty quotes.
      staticTtextBlock.Text = "Are you sure you want to delete '" + Path.GetFileName(TaxReturnFile) + "'?";
      // show the path in a mouse hover
      staticTtextBlock.ToolTip = TaxReturnFile;
      // insert an ellipsis (...) at the end of the text
      // when the text doesn't fit in a line width
      staticTtextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
    }
    #endregion constructor

    #region private methods
    // Called when the Ok button is clicked
    internal void SetDeleteFile() {
      // IsChecked is bool?, so "== true" treats both unchecked and indeterminate as false.
      // Choosing the other radio button leaves DeleteFile false.
      DeleteFile = deleteAllRadioButton.IsChecked == true;
    }
    #endregion private methods

    #region event handlers
    private void okButton_Click(object sender, RoutedEventArgs e) {
      SetDeleteFile();
      // Setting DialogResult closes the dialog. Cancel (IsCancel) never calls SetDeleteFile, so
      // DeleteFile keeps its default false.
      this.DialogResult = true;
    }
    #endregion event handlers
  }
}
