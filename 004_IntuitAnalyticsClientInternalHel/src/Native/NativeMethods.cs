using System;
using System.Runtime.InteropServices;

namespace Intuit.Analytics.Client.Internal.Native
{
    /// <summary>
    /// Windows API calls of ComputerInfo. Under Mono the .dll.config maps them to the stand-in
    /// stubs/AnalyticsWin32.
    /// </summary>
    internal static class User32NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }

    internal static class Gdi32NativeMethods
    {
        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
    }

    internal enum GetDeviceCap
    {
        LOGPIXELSX = 88,
        LOGPIXELSY = 90
    }

    internal static class Kernel32NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable,
            out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);
    }

    /// <summary>
    /// The host's Windows Experience Index; ComputerInfo only creates it.
    /// </summary>
    internal class WindowsExperienceIndex
    {
    }
}
