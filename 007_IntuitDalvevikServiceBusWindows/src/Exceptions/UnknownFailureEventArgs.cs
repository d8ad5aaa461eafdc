/*
 * Carries a message and its source for a failure that fits no other kind, and is passed to
 * handlers of ServiceFailureEvents.UnknownFailure.
 */
using System;

namespace Intuit.Dalvevik.ServiceBusWindows.Exceptions
{
    public class UnknownFailureEventArgs : EventArgs
    {
        public UnknownFailureEventArgs()
            : base()
        {
        }

        public string Message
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
