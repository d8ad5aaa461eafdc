using System;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public partial class SuccessScreen : InstallerScreen
    {
        public SuccessScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();

            // do not show the buttons on this screen as we wait to 
            // help avoid state of indeterminate buttons
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Back", false);
        }

        /// <summary>
        /// Finishing goes through exitButton_Click, so it behaves the same as exiting.
        /// </summary>
        private void finishInstallButton_Click(object sender, EventArgs e)
        {
            // just go back to the install sequence so we can exit from there
            this.exitButton_Click(sender, e);
        }
    }
}
