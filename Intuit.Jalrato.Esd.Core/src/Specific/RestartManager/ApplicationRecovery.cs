namespace Intuit.Jalrato.Esd.Core.Specific.RestartManager
{
    /// <summary>
    /// What this process asks of an update: the command line to restart it with, and the process
    /// to close while updating (the Windows restart registration is a host call; here the
    /// command line is only kept).
    /// </summary>
    public class ApplicationRecovery
    {
        private ApplicationRecovery()
        {
        }

        public static ApplicationRecovery CreateInstance()
        {
            return new ApplicationRecovery();
        }

        /// <summary>
        /// The process that must exit before an update is installed; null for none.
        /// </summary>
        public static int? ProcessToExitWhenUpdating { get; private set; }

        public static string RestartCommandLine { get; private set; }

        public void RegisterApplicationRestart(string commandLineArgs)
        {
            RestartCommandLine = commandLineArgs;
        }

        public void RegisterProcessToExitWhenUpdating(int? processId)
        {
            ProcessToExitWhenUpdating = processId;
        }
    }
}
