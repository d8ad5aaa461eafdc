namespace Intuit.Dalvevik.Map.UI.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Threading;

    /// <summary>
    /// A WPF window to be shown modally by the DialogPrompt handler, over Parent (a window or a
    /// Windows Forms owner).
    /// </summary>
    public class WpfDialogPromptProxy : IDialogPromptProxy
    {
        private readonly Window window;

        public WpfDialogPromptProxy(Window window)
        {
            this.window = window;
        }

        public object Parent { get; set; }

        /// <summary>
        /// Shows the window and returns its DialogResult (a bool?).
        /// </summary>
        public object Prompt()
        {
            Window owner = this.Parent as Window;
            System.Windows.Forms.IWin32Window formsOwner = this.Parent as System.Windows.Forms.IWin32Window;
            if (owner != null)
            {
                this.window.Owner = owner;
            }
            else if (formsOwner != null)
            {
                new WindowInteropHelper(this.window).Owner = formsOwner.Handle;
            }

            return this.window.ShowDialog();
        }
    }

    /// <summary>
    /// A WPF window as the Windows Forms owner of dialogs.
    /// </summary>
    public class WinFormShim : System.Windows.Forms.IWin32Window
    {
        private readonly Window window;

        public WinFormShim(Window window)
        {
            this.window = window;
        }

        public IntPtr Handle
        {
            get { return new WindowInteropHelper(this.window).Handle; }
        }
    }
}
