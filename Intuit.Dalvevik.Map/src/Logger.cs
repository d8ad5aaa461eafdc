/*
 * A single shared Logger checks each message's level against one TraceSwitch and, when the level
 * passes, writes it as one line stamped with the local time and the level name. The error overload
 * with an exception passes through the same check as plain errors.
 */
namespace Intuit.Dalvevik.Map
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// The application's log. Writes through System.Diagnostics.Trace, so the listeners in the
    /// program's config file decide where the lines go; trace lines only when the
    /// "Intuit.Dalvevik.Map.Logger" switch is set to Verbose.
    /// </summary>
    public class Logger
    {
        private static readonly Logger instance = new Logger();

        /// <summary>
        /// When the config file does not set this switch, "Info" applies, so Info, Warn and Error
        /// lines are written and Trace lines are not.
        /// </summary>
        private readonly TraceSwitch traceSwitch = new TraceSwitch("Intuit.Dalvevik.Map.Logger", "Application log", "Info");

        public static Logger Instance()
        {
            return instance;
        }

        public bool IsTraceEnabled()
        {
            return this.traceSwitch.TraceVerbose;
        }

        public void Trace(object message)
        {
            if (this.IsTraceEnabled())
            {
                this.Write("TRACE", message);
            }
        }

        public void Info(object message)
        {
            if (this.traceSwitch.TraceInfo)
            {
                this.Write("INFO", message);
            }
        }

        public void Warn(object message)
        {
            if (this.traceSwitch.TraceWarning)
            {
                this.Write("WARN", message);
            }
        }

        public void Error(object message)
        {
            if (this.traceSwitch.TraceError)
            {
                this.Write("ERROR", message);
            }
        }

        public void Error(object message, Exception exception)
        {
            // Concatenation uses the exception's ToString, so the type, message and stack trace go
            // into the same single log line.
            this.Error(message + " " + exception);
        }

        private void Write(string level, object message)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0:u} {1} {2}", DateTime.Now, level, message));
        }
    }
}
