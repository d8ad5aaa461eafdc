namespace Intuit.Dalvevik.Map
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Runs work items one after the other in the background; each item's completion gets its result,
    /// or the exception it threw, on the thread that queued it when that has a synchronization context.
    /// </summary>
    public class BackgroundWorkerQueue
    {
        private readonly Queue<Action> pending = new Queue<Action>();
        private bool running;

        public void QueueWorkerItem<TArgument, TResult>(Func<TArgument, TResult> work, TArgument argument, Action<TResult, Exception> completed)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => e.Result = work(argument);
            worker.RunWorkerCompleted += (sender, e) =>
            {
                try
                {
                    completed(e.Error == null ? (TResult)e.Result : default(TResult), e.Error);
                }
                finally
                {
                    this.StartNext();
                }
            };
            lock (this.pending)
            {
                this.pending.Enqueue(() => worker.RunWorkerAsync());
                if (this.running)
                {
                    return;
                }

                this.running = true;
            }

            this.StartNext();
        }

        private void StartNext()
        {
            Action start;
            lock (this.pending)
            {
                if (this.pending.Count == 0)
                {
                    this.running = false;
                    return;
                }

                start = this.pending.Dequeue();
            }

            start();
        }
    }

    /// <summary>
    /// Finds the processes that hold a file open.
    /// </summary>
    public class LockProcessFinder
    {
        /// <summary>
        /// The processes, other than this one, that have the file among their open files (read from
        /// /proc where there is one; elsewhere none can be named).
        /// </summary>
        public List<Process> GetProcessesLockingFile(string path)
        {
            List<Process> lockers = new List<Process>();
            string fullPath = Path.GetFullPath(path);
            foreach (Process process in Process.GetProcesses())
            {
                string descriptors = "/proc/" + process.Id + "/fd";
                if (process.Id == Process.GetCurrentProcess().Id || !Directory.Exists(descriptors))
                {
                    continue;
                }

                try
                {
                    foreach (string descriptor in Directory.GetFiles(descriptors))
                    {
                        if (ReadLink(descriptor) == fullPath)
                        {
                            lockers.Add(process);
                            break;
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

            return lockers;
        }

        [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "readlink")]
        private static extern int readlink(string path, byte[] buffer, int size);

        private static string ReadLink(string path)
        {
            byte[] buffer = new byte[4096];
            int length = readlink(path, buffer, buffer.Length);
            return length < 0 ? null : System.Text.Encoding.UTF8.GetString(buffer, 0, length);
        }
    }
}
