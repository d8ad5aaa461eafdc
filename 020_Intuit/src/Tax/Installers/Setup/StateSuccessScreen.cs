/*
 * Closes the state-forms install by offering one button that starts the installed application and
 * then leaves the installer. The constructor hides the standard navigation buttons and makes the
 * launch button the default control. The click handler builds the program path from the owner's
 * INSTALLDIR and TTEXERELPATH install variables, starts it without elevation, and then asks the
 * owner to exit the UI.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using System.IO;

namespace Intuit.Tax.Installers.Setup
{
    public partial class StateSuccessScreen : InstallerScreen
    {
        public StateSuccessScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();

            // do not show the buttons on this screen as we wait to 
            // help avoid state of indeterminate buttons
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);

            m_defaultControl = m_launchButton;

        }

        private void launchButton_Clicked(object sender, EventArgs e)
        {
            Trace.WriteLine("Launching TurboTax 2018 application");
            // Owner must also implement IInstallerDataDictionary or this cast throws; a value that
            // is not a string becomes null through "as".
            string ttexeName = ((IInstallerDataDictionary)Owner).getInstallVariableForKey<MsiInstallVariable>("TTEXERELPATH").Value as string;
            string ttexeLocation = ((IInstallerDataDictionary)Owner).getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;

            Trace.WriteLine("Install Dir " + ttexeLocation);
            Trace.WriteLine(string.Format("Launching {0}\\{1}", ttexeLocation, ttexeName));

            Trace.WriteLine("Launching TurboTax 2018 application");
            string launchApplication = string.Empty;
            // If either variable is missing, nothing is started, but exitUI below still runs.
            if (ttexeName != null && ttexeLocation != null)
            {
                try
                {
                    // For example, "C:\Apps" and "bin\app.exe" combine to "C:\Apps\bin\app.exe"; a
                    // rooted name would be returned alone.
                    launchApplication = Path.Combine(ttexeLocation, ttexeName);
                    ApplicationUtils.RunProcessNonElevated(launchApplication, null , false);
                }
                catch ( InstallerException ex)
                {
                    ApplicationUtils.WriteLiteLog("Failed to launchTurboTax 2018 application " + ex);
                }
            }

            Owner.exitUI(true);
        }       
    }
}
