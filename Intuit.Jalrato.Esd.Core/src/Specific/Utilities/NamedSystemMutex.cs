using System;
using System.Threading;

namespace Intuit.Jalrato.Esd.Core.Specific.Utilities
{
    /// <summary>
    /// A mutex shared by every process of the machine under one name.
    /// </summary>
    public class NamedSystemMutex : IDisposable
    {
        private readonly Mutex mMutex;

        public NamedSystemMutex(string name)
        {
            mMutex = new Mutex(false, @"Global\" + name);
        }

        /// <summary>
        /// Throws TimeoutException when the mutex is not had within timeoutMilliseconds.
        /// </summary>
        public void WaitOnMutex(int timeoutMilliseconds)
        {
            try
            {
                if (!mMutex.WaitOne(timeoutMilliseconds))
                {
                    throw new TimeoutException("Timed out waiting on the mutex.");
                }
            }
            catch (AbandonedMutexException)
            {
                // The previous owner died holding it: it is now ours.
            }
        }

        public void ReleaseMutex()
        {
            mMutex.ReleaseMutex();
        }

        public void Dispose()
        {
            mMutex.Close();
        }
    }
}
