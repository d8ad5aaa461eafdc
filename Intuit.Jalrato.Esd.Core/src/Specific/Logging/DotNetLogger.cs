using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Intuit.Jalrato.Esd.Core.Portable.Logging;

namespace Intuit.Jalrato.Esd.Core.Specific.Logging
{
    /// <summary>
    /// Writes log lines to the .NET trace listeners (System.Diagnostics.Trace); whoever owns the
    /// process adds the listeners, e.g. a log file.
    /// </summary>
    public class DotNetLogger : Logger
    {
        public DotNetLogger(string name)
            : base(name)
        {
        }

        protected override void Write(string level, string message, Exception ex)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " [" +
                Thread.CurrentThread.ManagedThreadId + "] " + level + " " + Name + " - " + message;
            if (ex != null)
            {
                line += Environment.NewLine + ex;
            }
            System.Diagnostics.Trace.WriteLine(line);
        }
    }
}
