/*
 * Shows a progress bar while the owner installs an update, and passes the install work itself to
 * the owner. Loading the screen disables the close button, zeroes and repaints the bar, and starts
 * the owner's install. Progress reports move the bar, and once it is within 5 of its maximum the
 * screen reports completion to the owner and moves to the next screen, turning the close button
 * back on. The cancel, check and finish calls of IInstallProcessOwner pass straight through to the
 * owner.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public partial class SuperPatchProgressScreen : InstallerScreen , IInstallProcessOwner 
    {
        public SuperPatchProgressScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();

            // do not show the buttons on this screen as we wait to 
            // help avoid state of indeterminate buttons
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);

            // Ensure some label stuff isn't clipped
            m_superPatchInstallStatusLabel.MaximumSize = new Size(this.Size.Width - 10, m_superPatchInstallStatusLabel.MaximumSize.Height);
        }

        public void startInstallProcess()
        {
            // The close button stays off until transitionToNextScreen turns it back on.
            Owner.ParentWindow.toggleFormCloseButton(false);
            // reset the value to zero
            m_superPatchInstallProgressBar.Value = 0;
            Owner.ParentWindow.Refresh();

            Owner.startInstallProcess();
        }

        public bool checkIfAllMSIsInstalled()
        {
            return Owner.checkIfAllMSIsInstalled();
        }

        public void cancelInstallProcess()
        {
            Owner.cancelInstallProcess();
        }

        public void installProgressChanged(object obj, Intuit.Jalrato.Esd.Core.Specific.Installation.MsiProgressChangedEventArgs arg)
        {
            Trace.WriteLine(string.Format("Incrementing Progress Bar {0}", arg.ProgressPercentage));

            // Clamps the reported percentage to the bar's maximum, so with a MaxValue of 100 a
            // report of 130 is stored as 100.
            m_superPatchInstallProgressBar.Value = (arg.ProgressPercentage <= m_superPatchInstallProgressBar.MaxValue) ? arg.ProgressPercentage : m_superPatchInstallProgressBar.MaxValue;

            Trace.WriteLine(string.Format("Current Progress Bar Value {0}", m_superPatchInstallProgressBar.Value));

            // Finishes early: with a MaxValue of 100, any value of 95 or more counts as complete.
            if (m_superPatchInstallProgressBar.Value >= (m_superPatchInstallProgressBar.MaxValue - 5))
            {
                this.installProcessFinished(obj, arg);
                // Called directly rather than from a timer, which also turns the close button back
                // on.
                transitionToNextScreen(this, EventArgs.Empty);
            }
        }

        public void installFilesInUseDetected(object sender, Intuit.Jalrato.Esd.Core.Specific.Installation.FilesInUseDetectedEventArgs e)
        {
            Trace.WriteLine("Can't install, file is in use by other processes");
        }

        /// <summary>
        /// Unlike the state install screen, this leaves the bar value as it is and only tells the
        /// owner.
        /// </summary>
        public void installProcessFinished(object obj, EventArgs args)
        {
            Trace.WriteLine("SuperPatch Install Screen: State Install is done");            

            Owner.installProcessFinished(obj, args);
        }

        private void transitionToNextScreen(object sender, EventArgs e)
        {
            Trace.WriteLine("Timer event: Transition to the next screen");
            Trace.WriteLine("Source of the event" + sender.ToString());

            // Moves on first, then turns the window's close button back on.
            nextButton_Click(this, e);
            Owner.ParentWindow.toggleFormCloseButton(true);
        }

        public void startUninstallProcess()
        {
            Trace.WriteLine("User decided to cancel install; rolling back installation");
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the update starts as soon as the screen is
        /// first loaded.
        /// </summary>
        private void superPatchScreenLoaded(object sender, EventArgs e)
        {
            startInstallProcess();
        }
    }
}
