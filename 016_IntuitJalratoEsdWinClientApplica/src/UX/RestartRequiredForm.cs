using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Asks to restart the computer to finish the updates: OK restarts now, Cancel later.
    /// </summary>
    public class RestartRequiredForm : BaseForm
    {
        public RestartRequiredForm()
        {
            Message = "The computer must be restarted to finish installing the updates.";
            AddButton("Restart later", DialogResult.Cancel);
            AddButton("Restart now", DialogResult.OK);
        }
    }
}
