/*
 * Final repair screen where only the Done button remains; clicking it closes the wizard, first
 * restarting Windows when a reboot is flagged.
 */
using System;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public partial class RepairCompleteScreen : InstallerScreen
    {
        public RepairCompleteScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);
            // The Done button, which the designer adds to the button area, becomes the default
            // control.
            m_defaultControl = m_exitButton;
        }

        /// <summary>
        /// Sets the text on the Repair Complete screen to reflect that the machine will be restarted before exiting.
        /// </summary>
        public void SetRebootText()
        {
            m_repairDescriptionText.Text = "We need to restart your computer to ensure the repair of TurboTax is complete.  Be sure to save anything you've been working on before restarting.";

            // The Tag changes along with the caption so both name the restart action.
            m_exitButton.Tag = "Restart Now";
            m_exitButton.Text = "&Restart Now";
        }

        private void m_exitButton_Click(object sender, System.EventArgs e)
        {
            // The restart depends only on this flag, not on whether SetRebootText was called.
            if (ApplicationUtils.RebootRequired)
            {
                // shutdown /r /t 0 restarts the machine with no delay, and the wizard is still
                // closed right after.
                System.Diagnostics.Process.Start("ShutDown", "/r /t 0");
            }

            // Close the wizard
            Owner.exitUI(true);
        }
    }
}
