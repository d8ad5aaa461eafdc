/*
 * Runs a product repair from the Load handler and tracks its progress. If the owner reports all
 * MSI packages installed, it sets reinstall properties for an in-place repair; otherwise it
 * uninstalls first. It then asks the owner to install, and if that throws InstallerException it
 * falls back to uninstalling and installing again. Progress comes back through
 * installProgressChanged, which resets the bar between the phases and, once the last phase fills
 * the bar, reports completion and moves on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


namespace Intuit.Tax.Installers.Setup
{
    public partial class RepairProgressScreen : InstallerScreen, IInstallProcessOwner
    {
        /// <summary>
        /// True only while an uninstall started here runs; it tells installProgressChanged that a
        /// full bar means the install phase should start.
        /// </summary>
        private bool isUnInstallandReInstallRequired;
        /// <summary>
        /// Starts true and is cleared on either uninstall path; while it is true, every progress
        /// update relabels the status "Repairing...".
        /// </summary>
        private bool isRepairMode = true;

        public RepairProgressScreen (IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);
        }

        //
        //IInstallProcessOwner interface implementation
        //
        public void startInstallProcess()
        {
            // The screen never starts work through these members; repairScreenLoaded drives
            // everything through Owner, so they only trace.
            System.Diagnostics.Trace.WriteLine(@"Repair Screen: Nothing to do");
        }

        public void startUninstallProcess()
        {
            System.Diagnostics.Trace.WriteLine(@"Repair Screen: Nothing to do");
        }

        public bool checkIfAllMSIsInstalled()
        {
            // repairScreenLoaded uses this to choose between in-place repair and
            // uninstall-then-install.
            return Owner.checkIfAllMSIsInstalled();
        }
        public void cancelInstallProcess()
        {
            System.Diagnostics.Trace.WriteLine(@"Repair Screen: Nothing to do");
        }

        public void installProgressChanged(object obj, Intuit.Jalrato.Esd.Core.Specific.Installation.MsiProgressChangedEventArgs arg)
        {
            System.Diagnostics.Trace.WriteLine(String.Format(@"Repair Screen: Incrementing Progress Bar {0}", arg.ProgressPercentage));
            System.Diagnostics.Trace.WriteLine(String.Format(@"Repair Screen: Current Status {0}", arg.Description));
            // The designer sets MaxValue to 400, so a phase ends only when ProgressPercentage
            // reaches at least 400: 400 ends it, but 100 does not.
            m_installRepairProgressBar.Value = arg.ProgressPercentage;
            m_installRepairProgressBar.Refresh();
            if (isRepairMode)
            {
                m_repairStatusLabel.Text = @"Repairing...";
            }
            if (m_installRepairProgressBar.Value >= m_installRepairProgressBar.MaxValue)
            {
                // A full bar during the uninstall phase restarts at zero under "Installing..."
                // instead of finishing the screen.
                if (isUnInstallandReInstallRequired)
                {
                    setProgressBarToInstall();
                }
                else
                {
                    installProcessFinished(obj, arg);
                    transitionToNextScreen(this, EventArgs.Empty);
                }
            }
        }

        public void installFilesInUseDetected(object sender, Jalrato.Esd.Core.Specific.Installation.FilesInUseDetectedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine(@"Repair Screen: Can't install, file is in use by other processes");
        }

        public void installProcessFinished(object obj, EventArgs args)
        {
            System.Diagnostics.Trace.WriteLine(@"Repair Screen: Repair is done");
            Owner.installProcessFinished(obj, args);
        }
        //
        // Private Methods
        //
        private void transitionToNextScreen(Object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine(@"Timer event: Transition to the next screen");
            System.Diagnostics.Trace.WriteLine(@"Source of the event " + sender.ToString());
            // The base Next handling moves to the next screen, and then the close button disabled
            // on load is enabled again.
            base.nextButton_Click(this, e);
            Owner.ParentWindow.toggleFormCloseButton(true);
        }

        /// <summary>
        /// With isRepairMode false, this label is not overwritten by later progress updates.
        /// </summary>
        private void setProgressBarToUnInstall()
        {
            setRepairStatusLabel("Uninstalling...");
            setRepairProgressBarValue(0);
            m_installRepairProgressBar.Refresh();
        }

        private void setProgressBarToInstall()
        {
            setRepairStatusLabel("Installing...");
            setRepairProgressBarValue(0);
            m_installRepairProgressBar.Refresh();
        }

        private void setRepairStatusLabel(string label)
        {
            m_repairStatusLabel.Text = label;
        }

        private void setRepairProgressBarValue(int value)
        {
            m_installRepairProgressBar.Value = value;
        }

        private void repairScreenLoaded(object sender, EventArgs e)
        {
            // The close button stays disabled until the screen advances or the fallback install
            // also fails.
            Owner.ParentWindow.toggleFormCloseButton(false);
            if (checkIfAllMSIsInstalled())
            {
                // REINSTALL=ALL with REINSTALLMODE "vomu" asks Windows Installer to reinstall
                // every feature, recaching the package and rewriting machine and user registry
                // data.
                MsiInstallVariable reinstall = new MsiInstallVariable("REINSTALL", "ALL");
                MsiInstallVariable reinstallMode = new MsiInstallVariable("REINSTALLMODE", "vomu");
                Owner.setInstallVariableForKey("REINSTALL", reinstall);
                Owner.setInstallVariableForKey("REINSTALLMODE", reinstallMode);
                Owner.setInstallVariableForKey("ADDFEATURE", new RuntimeVariable("ADDFEATURE", 2));
                // Each package with InstallOrder 2 sets DETECTGUID from its product code; if
                // several match, the last in the list wins.
                List<MsiPackageVariable> installVariables = ((IInstallerDataDictionary)Owner).getVariablesOfType<MsiPackageVariable>();
                foreach (InstallVariable installVariable in installVariables)
                {
                    MsiPackageVariable packageVariable = installVariable as MsiPackageVariable;
                    if (2 == packageVariable.InstallOrder)
                    {
                        RuntimeVariable overlayGuid = new RuntimeVariable("DETECTGUID", packageVariable.MsiProductCode);
                        Owner.setInstallVariableForKey("DETECTGUID", overlayGuid);
                    }
                }
                Owner.setInstallVariableForKey("REPAIRMODE", new RuntimeVariable("REPAIRMODE", 1));
            }
            else
            {
                // Without all packages installed, no repair properties are set; the product is
                // uninstalled first and then installed by the call below.
                isUnInstallandReInstallRequired = true;
                isRepairMode = false;
                setProgressBarToUnInstall();
                Owner.startUninstallProcess();
                // This is cleared after startUninstallProcess returns, so a later full bar
                // finishes the screen.
                isUnInstallandReInstallRequired = false;
            }
            // This install runs in both branches, either as the in-place repair or as the install
            // after an uninstall.
            try
            {
                Owner.startInstallProcess();
            }
            catch (InstallerException repairException)
            {
                System.Diagnostics.Trace.WriteLine(String.Format("Problem with repair Process hence Uninstalling and Reninstalling It: {0}", repairException));
                try
                {
                    // As a fallback, the code uninstalls and then installs again with ADDFEATURE,
                    // REINSTALL and REINSTALLMODE replaced.
                    isUnInstallandReInstallRequired = true;
                    isRepairMode = false;
                    setProgressBarToUnInstall();
                    Owner.startUninstallProcess();
                    isUnInstallandReInstallRequired = false;
                    Owner.setInstallVariableForKey("ADDFEATURE",  new RuntimeVariable("ADDFEATURE", 0));
                    MsiInstallVariable reinstall = new MsiInstallVariable("REINSTALL", "");
                    Owner.setInstallVariableForKey("REINSTALL", reinstall);
                    MsiInstallVariable reinstallMode = new MsiInstallVariable("REINSTALLMODE", "omus");
                    Owner.setInstallVariableForKey("REINSTALLMODE", reinstallMode);
                    Owner.startInstallProcess();
                }
                catch (InstallerException ex)
                {
                    // A second failure is traced and the close button is re-enabled; the screen stays where it is.
                    System.Diagnostics.Trace.WriteLine(String.Format("Problem with Installation: {0}", ex));
                    Owner.ParentWindow.toggleFormCloseButton(true);
                }
            }
        }
    }
}
