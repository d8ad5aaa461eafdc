using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.Core.Specific.Native
{
    public static class User32NativeMethods
    {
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
    }
}
