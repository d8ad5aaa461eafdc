/*
 * The Load handler starts the removal. It hides all navigation buttons, disables the form's close
 * button, and asks the owner to uninstall. The owner's progress events then drive the bar down.
 * When the bar reaches zero, the screen reports the finish to the owner, re-enables closing, and
 * moves on by itself. Install, cancel and files-in-use callbacks do nothing here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Shows the packages being removed: the uninstall of maintenance, or the rollback of a
    /// canceled install (which sets the bar, full, to what is to be removed). The removal starts
    /// once the screen shows; the bar counts down and, when empty, the next screen follows.
    /// </summary>
    public class MsiInstallRollbackScreen : InstallerScreen, IInstallProcessOwner
    {
        private readonly ProgressBar m_rollbackProgressBar;

        public MsiInstallRollbackScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);
            m_rollbackProgressBar = new ProgressBar { Tag = "RollbackProgress", Location = new Point(138, 85), Size = new Size(420, 20) };
            m_screenContentPanel.Controls.Add(m_rollbackProgressBar);
            m_screenContentPanel.Controls.Add(new Label { Text = "Removing the product...", Location = new Point(138, 50), AutoSize = true, Font = FontManager.Instance.GetUIFont("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, 0) });
            Load += (sender, e) => startUninstallProcess();
        }

        public void startUninstallProcess()
        {
            if (m_rollbackProgressBar.Value == 0)
            {
                // The bar is given 100 units per package: 3 packages give a Maximum of 300. The
                // check for zero keeps a bar that is already set from being reset.
                m_rollbackProgressBar.Maximum = 100 * (int)((RuntimeVariable)Owner.getInstallVariableForKey<RuntimeVariable>("MSIPACKAGECOUNT")).Value;
                m_rollbackProgressBar.Value = m_rollbackProgressBar.Maximum;
            }
            // Closing the window is blocked while packages are being removed.
            Owner.ParentWindow.toggleFormCloseButton(false);
            Owner.startUninstallProcess();
        }

        public void installProgressChanged(object sender, MsiProgressChangedEventArgs e)
        {
            // The code treats ProgressPercentage as progress counted from the start of the whole
            // removal. With Maximum 300 and progress 120, the bar shows 180. Math.Max keeps the
            // value from going below zero.
            m_rollbackProgressBar.Value = Math.Max(0, m_rollbackProgressBar.Maximum - e.ProgressPercentage);
            if (m_rollbackProgressBar.Value == 0)
            {
                // Reaching zero is the only path to the finish, the re-enabled close button and
                // the automatic move to the next screen.
                installProcessFinished(sender, e);
                Owner.ParentWindow.toggleFormCloseButton(true);
                nextButton_Click(this, EventArgs.Empty);
            }
        }

        public void installProcessFinished(object sender, EventArgs e)
        {
            // The finish event is passed straight to the owner.
            Owner.installProcessFinished(sender, e);
        }

        public void startInstallProcess()
        {
        }

        public void cancelInstallProcess()
        {
        }

        public bool checkIfAllMSIsInstalled()
        {
            return Owner.checkIfAllMSIsInstalled();
        }

        public void installFilesInUseDetected(object sender, FilesInUseDetectedEventArgs e)
        {
        }
    }
}
