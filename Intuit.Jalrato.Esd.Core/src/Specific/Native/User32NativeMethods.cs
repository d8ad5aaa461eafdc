using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.Core.Specific.Native
{
    public static class User32NativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool NativeSetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        private static extern bool NativeIsWindow(IntPtr hWnd);

        /// <summary>
        /// Whether the window handle names an existing window. Where user32 is missing (Mono) only
        /// the windows of this process can be known.
        /// </summary>
        public static bool IsWindow(IntPtr hWnd)
        {
            try
            {
                return NativeIsWindow(hWnd);
            }
            catch (TypeLoadException)
            {
                return Control.FromHandle(hWnd) != null;
            }
        }

        /// <summary>
        /// Brings the window to the front; where user32 is missing, only a window of this process.
        /// </summary>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            try
            {
                return NativeSetForegroundWindow(hWnd);
            }
            catch (TypeLoadException)
            {
                Form form = Control.FromHandle(hWnd) as Form;
                if (form != null)
                {
                    form.Activate();
                }
                return form != null;
            }
        }
    }
}
