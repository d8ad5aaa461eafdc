using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Logging;

namespace Intuit.Jalrato.Esd.Client.Common.Logging
{
    /// <summary>
    /// The client's logger: each process writes one log file, named after the process, in the
    /// client's log folder (ClientDirectoryUtilities.GetLogFileDirectory).
    /// </summary>
    public class ClientLogger : DotNetLogger
    {
        private static readonly object sSyncRoot = new object();
        private static string sLogFile;

        public ClientLogger(string loggerName)
            : base(loggerName)
        {
        }

        public static ClientLogger GetInstance(Type classType)
        {
            InitializeClientLogging();
            return new ClientLogger(classType.FullName);
        }

        /// <summary>
        /// The log file of this process, once logging is initialized.
        /// </summary>
        public static string LogFile
        {
            get { return sLogFile; }
        }

        /// <summary>
        /// Adds this process's log file to the trace listeners; only the first call does so.
        /// </summary>
        public static void InitializeClientLogging()
        {
            lock (sSyncRoot)
            {
                if (sLogFile != null)
                {
                    return;
                }
                string name = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".log";
                string file = Path.Combine(ClientDirectoryUtilities.GetLogFileDirectory(), name);
                System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(file, "ClientLogger"));
                System.Diagnostics.Trace.AutoFlush = true;
                sLogFile = file;
            }
        }

        /// <summary>
        /// Invariant text for log lines, e.g. "2019-03-04 09:05:00".
        /// </summary>
        public static string FormatDateTime(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
