/*
 * Carries the error text, the script method name and the error source for a script execution
 * failure, and is passed to handlers of ServiceFailureEvents.ScriptExecuteFailed.
 */
using System;

namespace Intuit.Dalvevik.ServiceBusWindows.Exceptions
{
    public class ScriptExecuteFailedEventArgs : EventArgs
    {
        public ScriptExecuteFailedEventArgs()
            : base()
        {
        }

        public string ScriptError
        {
            get;
            set;
        }

        public string ScriptMethod
        {
            get;
            set;
        }

        public string ErrorSource
        {
            get;
            set;
        }
    }
}
