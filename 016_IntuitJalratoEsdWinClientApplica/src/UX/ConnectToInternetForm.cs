using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Asks the user to connect to the Internet: OK once connected, Cancel to go on without.
    /// </summary>
    public class ConnectToInternetForm : BaseForm
    {
        public ConnectToInternetForm()
        {
            Message = "This computer is not connected to the Internet. Connect, then click OK.";
            AddButton("Cancel", DialogResult.Cancel);
            AddButton("OK", DialogResult.OK);
        }
    }
}
