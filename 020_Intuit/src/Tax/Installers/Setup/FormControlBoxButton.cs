using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// This class extends BitmapButton to override the OnKeyDown method.
    /// The OnKeyDown method forwards the event to the base OnKeyDown method
    /// only if the button text is not the "XOXO" string. For a button using the "XOXO" string,
    /// pressing Enter moves the focus to the next control instead of clicking the button.
    /// </summary>
    public class FormControlBoxButton : BitmapButton
    {
        /// <summary>
        /// With the text "XOXO", key-down never reaches the base, so no key can click the button.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            if (Text != "XOXO")
            { base.OnKeyDown(kevent);; } 
        }

        protected override bool ProcessCmdKey(ref Message m, Keys k)
        {
            // 0x100 is WM_KEYDOWN. Enter becomes a Tab, and returning true stops its default
            // handling.
            if (Text == "XOXO" && (m.Msg == 0x100 && k == Keys.Enter))
            {
                SendKeys.Send("\t");
                return true;
            }
            
            return base.ProcessCmdKey(ref m, k);
        }
    }
}
