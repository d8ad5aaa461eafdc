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
            throw new PlatformNotSupportedException("The Windows Restart Manager is not available.");
        }

        public void RegisterProcesses(Collection<Process> processes) { CreateInstance(); }
        public void ShutdownProcesses() { CreateInstance(); }
        public bool RestartProcesses() { CreateInstance(); return false; }
        public void EndSession() { CreateInstance(); }
    }
}
