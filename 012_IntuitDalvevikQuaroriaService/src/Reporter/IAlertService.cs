namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Allows for adding alert handling
    /// </summary>
    public delegate DialogResult ShowAlertHandler(string caption, string prompt, MessageBoxButtons buttons, MessageBoxIcon icon, int legacyError);

    /// <summary>
    /// An interface for Alert Reporting service
    /// </summary>
    public interface IAlertService
    {
        void SetDefaultAlertHandler();
        /// <summary>
        /// A registered handler receives the caption, prompt, buttons, icon and legacy error code.
        /// </summary>
        void RegisterAlertHandler(ShowAlertHandler alertHandler);
        DialogResult Show(EventArgs alrt);

        string TechnicalSupportLink(int error);
    }
}
