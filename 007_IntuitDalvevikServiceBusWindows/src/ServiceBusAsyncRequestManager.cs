/*
 * Starts one background task that loops forever calling ServiceBus.ExecuteAsyncRequest, waiting on
 * a shared manual-reset event before each pass.
 */
using Intuit.Dalvevik.ServiceBusWindows.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Intuit.Dalvevik.ServiceBusWindows
{

    
    public class ServiceBusAsyncRequestManager
    {
        static object syncLockObj = new object();
        
        static bool queueProcessingStarted = false;
        static ManualResetEvent _syncEvent = new ManualResetEvent(false);
        public static ManualResetEvent SyncEvent
        {
            get { return ServiceBusAsyncRequestManager._syncEvent; }
        }
        public static void BeginProcessAsyncQ()
        {
            if (!queueProcessingStarted)
            {
                lock (syncLockObj)
                {
                    // Checked again inside the lock so that two callers racing past the outer
                    // check start only one task.
                    if (!queueProcessingStarted)
                    {
                        var task = new Task(ExecuteAsyncQueue);
                        task.Start();
                        // Nothing in this class resets the event, so once it is set, each WaitOne
                        // in the loop returns at once.
                        SyncEvent.Set();
                        queueProcessingStarted = true;
                    }
                }
            }
        }

        static void ExecuteAsyncQueue()
        {
            while (true)
            {
                try
                {
                    SyncEvent.WaitOne();
                    if (ServiceBus.ExecuteAsyncRequest())
                       Logger.Trace("ExecuteAsyncQ() : Processing async call");
                }
                catch (Exception e)
                {
                    // Errors are logged and the loop continues, so one failing request does not
                    // stop processing.
                    Logger.Error(e.Message);
                }
            }
        }


    }
}
