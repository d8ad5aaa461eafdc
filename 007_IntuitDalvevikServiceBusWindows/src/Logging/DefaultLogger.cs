/*
 * Default ILogger that appends each message as a timestamped line to a fixed file in the user's
 * temp folder. Every level method turns the message into text with ToString and hands it to one
 * private writer. That writer runs under a lock, so threads using the same instance write whole
 * lines one at a time. Any error while opening or writing the file is caught and discarded.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Intuit.Dalvevik.ServiceBusWindows.Logging
{
    class DefaultLogger : ILogger
    {
        private object syncObj = new object();

        private void Log(string level, string message)
        {
            // The lock covers opening, writing and closing, so two threads sharing this instance
            // never have the file open at once.
            lock (syncObj)
            {
                try
                {
                    // Capture log message in temp
                    string writeLogTo = Path.GetTempPath() + @"TurboTaxWin-ServiceBusLogs.log";
                    using (StreamWriter sw = new StreamWriter(writeLogTo, true))
                    {
                        // Each line joins local time, level and message with " : ", for example
                        // "<time> : INFO : started".
                        sw.WriteLine(DateTime.Now.ToString() + " : " + level + " : " + message);
                        sw.Close();
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        public void Debug(object message)
        {
            // A null message throws NullReferenceException here, before the lock and outside the
            // try block.
            Log("DEBUG", message.ToString());
        }

        public void Error(object message)
        {
            Log("ERROR", message.ToString());
        }

        public void Fatal(object message)
        {
            Log("FATAL", message.ToString());
        }

        public void Info(object message)
        {
            Log("INFO", message.ToString());
        }

        public void Trace(object message)
        {
            Log("TRACE", message.ToString());
        }

        public void Warn(object message)
        {
            Log("WARN", message.ToString());
        }
    }
}
