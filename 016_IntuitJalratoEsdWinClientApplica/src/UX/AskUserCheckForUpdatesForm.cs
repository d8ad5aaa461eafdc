/*
 * Shows a Yes/No prompt, built on BaseForm, that asks whether to check for updates now; the
 * question includes the application's display name once ApplySkin is called.
 */
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Asks whether to check for updates now: Yes or No.
    /// </summary>
    public class AskUserCheckForUpdatesForm : BaseForm
    {
        public AskUserCheckForUpdatesForm()
        {
            // BaseForm makes No the cancel button and Yes the accept button, so Esc answers No and
            // Enter answers Yes.
            AddButton("No", DialogResult.No);
            AddButton("Yes", DialogResult.Yes);
        }

        protected override string Caption
        {
            get { return "Check for Updates"; }
        }

        public override void ApplySkin(UXDialogData dialogData)
        {
            base.ApplySkin(dialogData);
            Message = "Do you want to check for updates to " + dialogData.DisplayName + " now?";
        }
    }
}
