namespace Intuit.Dalvevik.Map.UI.Wpf
{
    using System.Windows.Controls;

    /// <summary>
    /// A read-only rich text box that shows a document (a licence or privacy text) with live links.
    /// </summary>
    public class RichTextFile : RichTextBox
    {
        public RichTextFile()
        {
            this.IsReadOnly = true;
            this.IsDocumentEnabled = true;
        }
    }
}
