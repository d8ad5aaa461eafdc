namespace Intuit.Dalvevik.Map.UI.WinForm
{
    using System.Windows.Forms;

    /// <summary>
    /// A Windows Forms common dialog (open or save file) to be shown by the DialogPrompt handler.
    /// </summary>
    public class CommonDialogPromptProxy : IDialogPromptProxy
    {
        private readonly CommonDialog dialog;

        public CommonDialogPromptProxy(CommonDialog dialog)
        {
            this.dialog = dialog;
        }

        public object Parent { get; set; }

        /// <summary>
        /// Shows the dialog and returns its DialogResult.
        /// </summary>
        public object Prompt()
        {
            IWin32Window owner = this.Parent as IWin32Window;
            return owner == null ? this.dialog.ShowDialog() : this.dialog.ShowDialog(owner);
        }
    }
}
