using System;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    public static class NetworkUtilities
    {
        /// <summary>
        /// The IPC port of the update service's elevated utilities.
        /// </summary>
        public static string IpcPipeName
        {
            get { return "Intuit.Jalrato.Esd.UpdateService"; }
        }

        /// <summary>
        /// The user agent the client sends to its servers, e.g. "AlsaRior/4.0.0.0 (Unix 6.8.0.0)".
        /// </summary>
        public static string GetAlsaRiorUserAgentText()
        {
            return "AlsaRior/" + AssemblyUtilities.GetFileVersion(typeof(NetworkUtilities).Assembly) + " (" + Environment.OSVersion.VersionString + ")";
        }
    }
}
