using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DeleteTempPrintFiles
{
    class Program
    {
        static void Main(string[] args)
        {
            // args[0] must parse as an int and args[1] must exist, or this throws before anything
            // else.
            int processId = int.Parse(args[0]);
            string fileName = args[1];

            if(!File.Exists(fileName))
            {
                return;
            }

            Process process = Process.GetProcessById(processId);
            if (process != null)
            {
                // Blocks with no timeout, so the file is deleted only after the given process has
                // exited; a process that never exits keeps this helper alive. Under Mono
                // WaitForExit returns at once for a process that is not a child, so the wait polls
                // until the process has exited.
                process.WaitForExit();
                while (!process.HasExited)
                {
                    Thread.Sleep(500);
                }

                try
                {
                    File.Delete(fileName);
                }
                catch (Exception)
                {                    
                }
            }
        }
    }
}
