/*
 * Collects proxy credentials in two text boxes and, on OK, puts them on WebRequest.DefaultWebProxy
 * for later requests of the process that use that proxy. The message is rebuilt whenever the
 * address or the realm is set, so they may be set in either order.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Asks for the user name and password of the proxy server that refused the request; OK gives
    /// them to the proxy of this process's web requests.
    /// </summary>
    public class ProxyLoginForm : BaseForm
    {
        private readonly TextBox mUserName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox mPassword = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
        private Uri mProxyServerAddress;
        private string mRealm;

        public ProxyLoginForm()
        {
            // Controls docked Top stack in reverse of the order they are added. Adding the
            // password box first therefore places the user name label at the top.
            var fields = AddContent(new Panel { Padding = new Padding(8) });
            fields.Controls.Add(mPassword);
            fields.Controls.Add(new Label { Text = "Password:", Dock = DockStyle.Top });
            fields.Controls.Add(mUserName);
            fields.Controls.Add(new Label { Text = "User name:", Dock = DockStyle.Top });
            AddButton("Cancel", DialogResult.Cancel);
            AddButton("OK", DialogResult.OK).Click += (sender, e) =>
            {
                // When there is no default proxy, the typed credentials are not stored anywhere.
                if (WebRequest.DefaultWebProxy != null)
                    WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(mUserName.Text, mPassword.Text);
            };
        }

        public ConnectionFailedException Error { get; set; }

        public Uri ProxyServerAddress
        {
            set { mProxyServerAddress = value; ShowMessage(); }
        }

        public string ProxyAuthenticationRealm
        {
            set { mRealm = value; ShowMessage(); }
        }

        private void ShowMessage()
        {
            // A null realm ends the sentence with a full stop. For example, realm "corp" gives
            // "... a user name and password (corp)."
            Message = "The proxy server " + mProxyServerAddress + " asks for a user name and password" + (mRealm == null ? "." : " (" + mRealm + ").");
        }
    }
}
