using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Stand-in for the native Internet client (a Windows DLL that sets up and dials a connection),
    /// which can't be had here: it is never available, so the update workflow asks the user to
    /// connect with its own form.
    /// </summary>
    public static class InternetClientNative
    {
        public static bool IsInternetClientAvailable()
        {
            return false;
        }

        public static bool NeedsInternetSetup()
        {
            return false;
        }

        public static void RunInternetSetup(IWin32Window owner, string title, out bool userCanceled)
        {
            userCanceled = true;
        }

        public static void Connect(IWin32Window owner, out bool userCanceled)
        {
            userCanceled = true;
        }
    }
}
