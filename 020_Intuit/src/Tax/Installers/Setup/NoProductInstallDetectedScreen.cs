/*
 * Shows the screen reporting that the required product is not installed, with its Next and Back
 * buttons hidden by tag after the designer layout exists.
 */
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public partial class NoProductInstallDetectedScreen : InstallerScreen
    {
        public NoProductInstallDetectedScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Back", false);
        }
    }
}
