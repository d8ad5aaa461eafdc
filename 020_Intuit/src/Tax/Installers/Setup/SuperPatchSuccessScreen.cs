/*
 * Closes the update install with one button that either restarts the machine or starts the updated
 * application, then leaves the installer. SetRebootText changes the wording to a restart prompt,
 * while the click handler chooses by ApplicationUtils.RebootRequired, so the text and the action
 * agree only if the caller keeps them in step. To launch, the program folder comes from an MSI
 * product lookup keyed by a detect GUID install variable, joined with the TTEXERELPATH relative
 * path.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using System.IO;

namespace Intuit.Tax.Installers.Setup
{
    public partial class SuperPatchSuccessScreen : InstallerScreen
    {
        public SuperPatchSuccessScreen(IInstallerScreenOwner owner, string name, string prev, string next)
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

        /// <summary>
        /// Only changes the label and button text; what the button does still depends on
        /// ApplicationUtils.RebootRequired.
        /// </summary>
        public void SetRebootText()
        {
            m_stateSuccessStatusLabel.Text = "We need to restart your computer to ensure TurboTax updates take effect.  Be sure to save anything you've been working on before restarting.";
            m_launchButton.Tag = "Restart Now";
            m_launchButton.Text = "&Restart Now";
        }

        private void launchButton_Clicked(object sender, EventArgs e)
        {
            if (ApplicationUtils.RebootRequired)
            {
                // Runs the Windows shutdown command with /r to restart and /t 0 for no delay;
                // exitUI below still runs.
                Process.Start("ShutDown", "/r /t 0");
            }
            else
            {
                Trace.WriteLine("Launching TurboTax 2018 application");
                // Owner must also implement IInstallerDataDictionary or this cast throws; a value
                // that is not a string becomes null through "as".
                string ttexeName = ((IInstallerDataDictionary)Owner).getInstallVariableForKey<MsiInstallVariable>("TTEXERELPATH").Value as string;

                // The folder comes from the installed product's MSI record rather than the
                // INSTALLDIR variable.
                string ttexeLocation = getApplicationInstallLocation();
                string launchApplication = string.Empty;
                // A null path or name skips the launch, yet the installer still exits below.
                if (ttexeName != null && ttexeLocation != null)
                {
                    Trace.WriteLine("Install Dir " + ttexeLocation);
                    Trace.WriteLine(string.Format("Launching {0}\\{1}", ttexeLocation, ttexeName));

                    Trace.WriteLine("Launching TurboTax 2018 application");
                    try
                    {
                        launchApplication = Path.Combine(ttexeLocation, ttexeName);
                        ApplicationUtils.RunProcessNonElevated(launchApplication, null, false);
                    }
                    catch (InstallerException ex)
                    {
                        ApplicationUtils.WriteLiteLog("Failed to launchTurboTax 2018 application " + ex);
                    }
                }
            }
            Owner.exitUI(true);
        }

        /// <summary>
        /// Looks for the DETECTGUID variable and falls back to DETECTGUIDDEBUG; the GUID found, or
        /// null, is passed to the MSI lookup.
        /// </summary>
        private string getApplicationInstallLocation()
        {
            string ProductInstallLocation = null;
            string Guid = null;
            RuntimeVariable guidVariable = ((IInstallerDataDictionary)Owner).getInstallVariableForKey<RuntimeVariable>("DETECTGUID") as RuntimeVariable;
            if (guidVariable != null)
            {
                Guid = guidVariable.Value.ToString();
            }
            else
            {
                guidVariable = ((IInstallerDataDictionary)Owner).getInstallVariableForKey<RuntimeVariable>("DETECTGUIDDEBUG") as RuntimeVariable;
                if (guidVariable != null)
                {
                    Guid = guidVariable.Value.ToString();
                }
            }

            try
            {
                ProductInstallLocation = MsiHelper.GetProductInstallLocation(Guid);
            }
            catch (MsiException e)
            {
                ApplicationUtils.WriteLiteLog(string.Format("SuperPatchSuccessScreen: Product with GUID {0} is not installed, exception {1}", guidVariable, e));
            }

            return ProductInstallLocation;
        }
    }
}
