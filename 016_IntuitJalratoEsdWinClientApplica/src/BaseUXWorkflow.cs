/*
 * Runs a Windows Forms application context for an update dialog workflow. It shows forms owned by
 * the host window whose handle comes from the local dialog data. On exit it writes the dialog
 * result into the remote dialog data, then ends the message loop. Subclasses supply both dialog
 * data objects.
 */
#region

using System;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
using Intuit.Jalrato.Esd.WinClient.Application.UX;

#endregion

namespace Intuit.Jalrato.Esd.WinClient.Application.Update
{
    internal abstract class BaseUXWorkflow : System.Windows.Forms.ApplicationContext
    {
        private static readonly ClientLogger sLogger =
            ClientLogger.GetInstance(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Copied onto each form in ShowForm before it is shown.
        /// </summary>
        protected bool FallbackMode { get; set; }

        protected abstract UXDialogData LocalDialogData { get; }
        protected abstract UXDialogData RemoteDialogData { get; }

        protected void ShowForm(BaseForm form)
        {
            form.FallbackMode = FallbackMode;

            var owner = GetOwner();
            if (owner != null)
                form.Show(owner);
            else
                form.Show();
        }


        protected System.Windows.Forms.IWin32Window GetOwner()
        {
            // A zero handle means there is no owner, so ShowForm falls back to an unowned form.
            if (LocalDialogData.OwnerHandle != System.IntPtr.Zero)
                return new Win32Window(LocalDialogData.OwnerHandle);
            return null;
        }

        protected virtual void Exit(System.Windows.Forms.DialogResult result)
        {
            // A failure to write the remote result is only logged, so ExitThread still runs and
            // the message loop ends either way.
            try
            {
                RemoteDialogData.DialogResult = result;
            }
            catch (System.Exception ex)
            {
                sLogger.Warning("Failed to set remote dialog result.", ex);
            }
            ExitThread();
        }
    }
}
