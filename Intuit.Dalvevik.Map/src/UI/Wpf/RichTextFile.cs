namespace Intuit.Dalvevik.Map.UI.Wpf
{
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// A read-only rich text box that shows a document (a licence or privacy text) with live links:
    /// the RTF file named by FileName, read into its own document.
    /// </summary>
    public class RichTextFile : RichTextBox
    {
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(
            "FileName", typeof(string), typeof(RichTextFile), new PropertyMetadata(null, (d, e) => ((RichTextFile)d).Load((string)e.NewValue)));

        public RichTextFile()
        {
            this.IsReadOnly = true;
            this.IsDocumentEnabled = true;
        }

        public string FileName
        {
            get { return (string)this.GetValue(FileNameProperty); }
            set { this.SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// Keeps the document (handlers on it stay); a missing file leaves it empty.
        /// </summary>
        private void Load(string fileName)
        {
            TextRange text = new TextRange(this.Document.ContentStart, this.Document.ContentEnd);
            text.Text = string.Empty;
            if (File.Exists(fileName))
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    text.Load(stream, DataFormats.Rtf);
                }
            }
        }
    }
}
