using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Tells that the update server could not be reached: OK tries again, Cancel gives up.
    /// </summary>
    public class ConnectionFailedForm : BaseForm
    {
        public ConnectionFailedForm()
        {
            AddButton("Cancel", DialogResult.Cancel);
            AddButton("Try again", DialogResult.OK);
        }

        public ConnectionFailedException Error
        {
            set { Message = "The update server could not be reached: " + value.Message; }
        }
    }
}
