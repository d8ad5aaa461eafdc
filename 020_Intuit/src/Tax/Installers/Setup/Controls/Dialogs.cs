/*
 * Two small dialogs built entirely in code, each a fixed-size, centred form whose label and
 * buttons sit at fixed pixel positions. Whoever shows them reads the choice from DialogResult,
 * which the pressed button sets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// An error message with a link to the page that tells how to solve it.
    /// </summary>
    public class ErrorMessageWithLink : Form
    {
        public ErrorMessageWithLink(string message, string link)
        {
            Text = "Installer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(420, 160);
            var text = new Label { Text = message, Location = new Point(12, 12), Size = new Size(396, 70) };
            // The link line is hidden when no link is given, leaving only the message and OK.
            var more = new LinkLabel { Text = link, Location = new Point(12, 88), Size = new Size(396, 20), Visible = !string.IsNullOrEmpty(link) };
            // A click passes the link text itself to ApplicationUtils.launchExecutable.
            more.LinkClicked += (sender, e) => ApplicationUtils.launchExecutable(link, null, false, true, true);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(333, 122) };
            Controls.AddRange(new Control[] { text, more, ok });
            AcceptButton = ok;
        }
    }

    /// <summary>
    /// Tells that another copy of the installer runs: Retry tries again, Cancel gives up.
    /// </summary>
    public class MultipleInstanceDetectedDialog : Form
    {
        public MultipleInstanceDetectedDialog(string productName)
        {
            Text = productName + " Installer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(420, 130);
            var text = new Label
            {
                Text = "Another " + productName + " installation is already running. Close it, then select Try Again.",
                Location = new Point(12, 12),
                Size = new Size(396, 60)
            };
            var retry = new Button { Text = "Try Again", DialogResult = DialogResult.Retry, Location = new Point(252, 92) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 92) };
            Controls.AddRange(new Control[] { text, retry, cancel });
            // Enter chooses Try Again (DialogResult.Retry), and Esc chooses Cancel.
            AcceptButton = retry;
            CancelButton = cancel;
        }
    }
}
