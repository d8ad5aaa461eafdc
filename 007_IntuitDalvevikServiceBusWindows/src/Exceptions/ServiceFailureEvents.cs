/*
 * Declares one handler delegate for each of the four failure kinds and a class that exposes a
 * static event for each kind. Code in this assembly reports a failure through the matching
 * internal On method. That method calls every subscribed handler synchronously on the caller's
 * thread, or does nothing when no handler is subscribed. Because the events are static,
 * subscriptions are shared by all callers and last until they are removed.
 */
using System;

namespace Intuit.Dalvevik.ServiceBusWindows.Exceptions
{
    public delegate void ScriptEngineFailedEventHandler(Object sender, ScriptEngineFailedEventArgs a);
    public delegate void ScriptLoadFailedEventHandler(Object sender, ScriptLoadFailedEventArgs a);
    public delegate void ScriptExecuteFailedEventHandler(Object sender, ScriptExecuteFailedEventArgs a);
    public delegate void UnknownFailureEventHandler(Object sender, UnknownFailureEventArgs a);

    public class ServiceFailureEvents
    {
        public static event ScriptExecuteFailedEventHandler ScriptExecuteFailed;
        public static event ScriptLoadFailedEventHandler ScriptLoadFailed;
        public static event ScriptEngineFailedEventHandler ScriptEngineFailed;
        public static event UnknownFailureEventHandler UnknownFailure;

        internal static void OnScriptEngineFailed(object sender, ScriptEngineFailedEventArgs args)
        {
            // Raising is skipped when nothing is subscribed, because invoking a null delegate
            // would throw NullReferenceException.
            if (ScriptEngineFailed != null)
            {
                ScriptEngineFailed(sender, args);
            }
        }

        internal static void OnScriptLoadFailed(object sender, ScriptLoadFailedEventArgs args)
        {
            if (ScriptLoadFailed != null)
            {
                ScriptLoadFailed(sender, args);
            }
        }

        internal static void OnScriptExecuteFailed(object sender, ScriptExecuteFailedEventArgs args)
        {
            if (ScriptExecuteFailed != null)
            {
                ScriptExecuteFailed(sender, args);
            }
        }

        internal static void OnUnknownFailure(object sender, UnknownFailureEventArgs args)
        {
            if (UnknownFailure != null)
            {
                UnknownFailure(sender, args);
            }
        }
    }
}
