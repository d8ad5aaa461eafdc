/*
 * Shows a progress bar while the owner installs state forms, and passes the install work itself to
 * the owner. Loading the screen starts the install: the close button is disabled, the bar is
 * zeroed and repainted, then the owner is told to start. Progress reports arriving through
 * installProgressChanged move the bar, and once it reaches its maximum the screen reports
 * completion to the owner and moves to the next screen. The cancel, check and finish calls of
 * IInstallProcessOwner pass straight through to the owner.
 */
using System;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using System.Diagnostics;

namespace Intuit.Tax.Installers.Setup
{
    public partial class StateInstallProgressScreen : InstallerScreen , IInstallProcessOwner 
    {
        public StateInstallProgressScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();

            // do not show the buttons on this screen as we wait to 
            // help avoid state of indeterminate buttons
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);

        }
        
        public void startInstallProcess()
        {            
            // The window's close button stays off for the whole install; transitionToNextScreen is
            // where it is switched back on.
            Owner.ParentWindow.toggleFormCloseButton(false);
            // reset the value to zero
            m_stateInstallProgressBar.Value = 0; 
            // Repaints now, so the zeroed bar shows before the owner's install begins.
            Owner.ParentWindow.Refresh();

            Owner.startInstallProcess();            
        }

        public void cancelInstallProcess()
        {
            Owner.cancelInstallProcess();
        }

        public bool checkIfAllMSIsInstalled()
        {
            return Owner.checkIfAllMSIsInstalled();
        }

        /// <summary>
        /// Clamps the reported percentage to the bar's maximum before storing it, so with a
        /// MaxValue of 100 a report of 120 is shown as 100.
        /// </summary>
        public void installProgressChanged(object obj, MsiProgressChangedEventArgs arg)
        {
            Trace.WriteLine(string.Format("Incrementing Progress Bar {0}", arg.ProgressPercentage));
            
            m_stateInstallProgressBar.Value = (arg.ProgressPercentage <= m_stateInstallProgressBar.MaxValue) ? arg.ProgressPercentage : m_stateInstallProgressBar.MaxValue;
            
            Trace.WriteLine(string.Format("Current Progress Bar Value {0}", m_stateInstallProgressBar.Value));

            // Completion is judged from the clamped bar value, so any report at or above the
            // maximum ends the install.
            if (m_stateInstallProgressBar.Value >= m_stateInstallProgressBar.MaxValue)
            {
                // installProcessFinished sets the bar back to 0 before the owner is told, and then
                // the screen moves on by calling nextButton_Click directly rather than through
                // transitionToNextScreen.
                this.installProcessFinished(obj, arg);                
                Timer t = new Timer();                
                this.nextButton_Click(this, EventArgs.Empty);                
            }
        }

        public void installFilesInUseDetected(object sender, FilesInUseDetectedEventArgs e)
        {
            Trace.WriteLine("Can't install, file is in use by other processes");
        }

        public void installProcessFinished(object obj, EventArgs args)
        {
            Trace.WriteLine("State Install Screen: State Install is done");
            m_stateInstallProgressBar.Value = 0;
            
            Owner.installProcessFinished(obj, args);
        }

        /// <summary>
        /// When sender is a Timer, its Tick handler is detached and the timer is stopped so the
        /// move happens only once; any other sender just moves on and turns the close button back
        /// on.
        /// </summary>
        private void transitionToNextScreen(object sender, EventArgs e)
        {
            Trace.WriteLine("Timer event: Transition to the next screen");
            Trace.WriteLine("Source of the event" + sender.ToString());

            nextButton_Click(this, e);
            Owner.ParentWindow.toggleFormCloseButton(true);

            Timer t = sender as Timer; 
            if (t != null)
            {
                t.Tick -= transitionToNextScreen;
                t.Stop();
            }
        }  

        /// <summary>
        /// Only writes a trace line; no rollback work happens on this screen.
        /// </summary>
        public void startUninstallProcess()
        {
            Trace.WriteLine("User decided to cancel install; rolling back installation");            
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the install starts as soon as the screen is
        /// first loaded.
        /// </summary>
        private void stateInstallScreenLoaded(object sender, EventArgs e)
        {
            startInstallProcess();                           
        }
    }
}
