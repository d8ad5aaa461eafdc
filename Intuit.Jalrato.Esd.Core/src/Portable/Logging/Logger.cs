/*
 * Abstract base for a named logger. Each level method forwards to the single abstract Write,
 * passing a level tag (ERROR, WARN, INFO, DEBUG or TRACE), the message and an optional exception,
 * so a subclass only has to implement Write. The level methods are virtual, so a subclass can
 * override one to filter or reshape its output.
 */
using System;
using System.Reflection;

namespace Intuit.Jalrato.Esd.Core.Portable.Logging
{
    /// <summary>
    /// A named logger: each level hands its line to Write, which the platform logger implements.
    /// </summary>
    public abstract class Logger
    {
        private readonly string mName;

        protected Logger(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Uses the exception's message as the text; a null ex throws NullReferenceException before
        /// Write runs.
        /// </summary>
        public virtual void Error(Exception ex) { Write("ERROR", ex.Message, ex); }
        public virtual void Error(string message) { Write("ERROR", message, null); }
        public virtual void Error(string message, Exception ex) { Write("ERROR", message, ex); }
        public virtual void Warning(Exception ex) { Write("WARN", ex.Message, ex); }
        public virtual void Warning(string message) { Write("WARN", message, null); }
        public virtual void Warning(string message, Exception ex) { Write("WARN", message, ex); }
        public virtual void Info(string message) { Write("INFO", message, null); }
        public virtual void Info(string message, Exception ex) { Write("INFO", message, ex); }
        public virtual void Debug(string message) { Write("DEBUG", message, null); }
        public virtual void Debug(string message, Exception ex) { Write("DEBUG", message, ex); }
        public virtual void Trace(string message) { Write("TRACE", message, null); }

        /// <summary>
        /// Traces entry into a method, with the argument values when given.
        /// </summary>
        public virtual void Method(MethodBase method, params object[] args)
        {
            // For example, Install on MsiInstallProvider called with args 1 and "a" gives
            // "Entering MsiInstallProvider.Install(1, a)".
            string text = "Entering " + method.DeclaringType.Name + "." + method.Name;
            // With null or empty args only the name is logged; string.Join writes a null element
            // as empty text.
            if (args != null && args.Length > 0)
            {
                text += "(" + string.Join(", ", args) + ")";
            }
            Write("TRACE", text, null);
        }

        /// <summary>
        /// The message-only overloads pass ex as null, so implementations must accept a null
        /// exception.
        /// </summary>
        protected abstract void Write(string level, string message, Exception ex);
    }
}
