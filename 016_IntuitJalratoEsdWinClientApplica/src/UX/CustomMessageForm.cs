using System;
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Shows the caller's own message before the install (the text of a local file, else its
    /// address) and tells the caller through CustomMessageNavigated once it is shown. Continue
    /// closes with OK, Cancel with Cancel.
    /// </summary>
    public class CustomMessageForm : BaseForm
    {
        private readonly TextBox mText;
        private Uri mUri;

        public CustomMessageForm()
        {
            mText = AddContent(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical });
            AddButton("Cancel", DialogResult.Cancel);
            AddButton("Continue", DialogResult.OK);
        }

        public event EventHandler<WebBrowserNavigatedEventArgs> CustomMessageNavigated;

        public Uri CustomMessageUri
        {
            set
            {
                mUri = value;
                mText.Text = TextOf(value);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var handler = CustomMessageNavigated;
            if (handler != null)
                handler(this, new WebBrowserNavigatedEventArgs(mUri));
        }
    }
}
