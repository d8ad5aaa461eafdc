using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Reminds the user that no check has been made for a while: Yes checks now, No reminds later.
    /// </summary>
    public class RemindUserCheckForUpdatesForm : BaseForm
    {
        public RemindUserCheckForUpdatesForm()
        {
            AddButton("Remind me later", DialogResult.No);
            AddButton("Check now", DialogResult.Yes);
        }

        protected override string Caption
        {
            get { return "Check for Updates"; }
        }

        public override void ApplySkin(UXDialogData dialogData)
        {
            base.ApplySkin(dialogData);
            Message = "It has been a while since you checked for updates to " + dialogData.DisplayName + ". Check for updates now?";
        }
    }
}
