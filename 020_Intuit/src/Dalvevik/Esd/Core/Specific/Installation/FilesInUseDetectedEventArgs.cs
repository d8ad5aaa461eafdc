/*
 * Event data carrying the processes found holding files in use; the collection reference passed in
 * is exposed as is, so a change made by either holder is seen by both.
 */
using System;
using System.Diagnostics;
using System.Collections.ObjectModel;


namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    public class FilesInUseDetectedEventArgs : EventArgs
    {
        private Collection<Process> mProcesses;

        public FilesInUseDetectedEventArgs(Collection<Process> processes)
        {
            mProcesses = processes;
        }

        public Collection<Process> Processes
        {
            get { return mProcesses; }
        }
    }
}
