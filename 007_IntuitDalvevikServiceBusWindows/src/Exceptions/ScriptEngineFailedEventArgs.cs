/*
 * Carries the error text and its source for a script engine failure, and is passed to handlers of
 * ServiceFailureEvents.ScriptEngineFailed.
 */
using System;

namespace Intuit.Dalvevik.ServiceBusWindows.Exceptions
{
    public class ScriptEngineFailedEventArgs : EventArgs
    {
        public ScriptEngineFailedEventArgs()
            : base()
        {
        }

        public string ScriptError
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
