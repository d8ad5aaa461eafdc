/*
 * Carries the error text and its source for a script load failure, and is passed to handlers of
 * ServiceFailureEvents.ScriptLoadFailed.
 */
using System;

namespace Intuit.Dalvevik.ServiceBusWindows.Exceptions
{
    public class ScriptLoadFailedEventArgs : EventArgs
    {
        public ScriptLoadFailedEventArgs()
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
