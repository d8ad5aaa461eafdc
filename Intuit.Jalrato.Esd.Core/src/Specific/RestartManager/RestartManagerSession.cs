using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Intuit.Jalrato.Esd.Core.Specific.RestartManager
{
    /// <summary>
    /// Stand-in for a Windows Restart Manager session (rstrtmgr.dll), which this host does not
    /// have: CreateInstance reports it as not available, so callers go on without closing and
    /// restarting applications.
    /// </summary>
    public class RestartManagerSession
    {
        private RestartManagerSession()
        {
        }

        public static RestartManagerSession CreateInstance()
        {
            throw NotAvailable();
        }

        public void RegisterProcesses(Collection<Process> processes) { throw NotAvailable(); }
        public void ShutdownProcesses() { throw NotAvailable(); }
        public bool RestartProcesses() { throw NotAvailable(); }
        public void EndSession() { throw NotAvailable(); }

        private static Exception NotAvailable()
        {
            return new PlatformNotSupportedException("The Windows Restart Manager is not available.");
        }
    }
}
