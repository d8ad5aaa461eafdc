/*
 * Shows a fixed "no updates" message with one OK button. Setting CriticalOnly to true swaps in the
 * critical-only text, and setting it to false restores the default text.
 */
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Tells that no (critical) update is available.
    /// </summary>
    public class NoUpdatesAvailableForm : BaseForm
    {
        public NoUpdatesAvailableForm()
        {
            Message = "No updates are available. Your software is up to date.";
            AddButton("OK", DialogResult.OK);
        }

        public bool CriticalOnly
        {
            set { Message = value ? "No critical updates are available." : "No updates are available. Your software is up to date."; }
        }
    }
}
