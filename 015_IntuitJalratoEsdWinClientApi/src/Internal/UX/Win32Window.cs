/*
 * Wraps a raw window handle in an IWin32Window, which UXUpdateDialogData uses as the sender of its
 * events.
 */
using System;
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.UX
{
    internal class Win32Window : IWin32Window
    {
        private IntPtr mHandle;

        internal Win32Window(IntPtr handle)
        {
            mHandle = handle;
        }

        public IntPtr Handle
        {
            get
            {
                return mHandle;
            }
        }
    }
}
