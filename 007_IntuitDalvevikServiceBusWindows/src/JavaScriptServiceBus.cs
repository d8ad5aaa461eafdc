/*
 * Exposes HTTP-style requests, timers and logging to scripts running in a ClearScript V8 engine,
 * passing each call on to ManagedServiceBus or Logger. An async request pairs a new id with the
 * script's callback. That id is registered with ManagedServiceBus before the request is issued,
 * and invokeResponseHandler later routes a response back by the same id. Sync requests hand back
 * ManagedServiceBus's result directly. SetTimeout and SetImmediate run a script function in a task
 * continuation, and WaitAll blocks on a task list that is static and so shared by every instance.
 */
using Microsoft.ClearScript.V8;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Intuit.Dalvevik.ServiceBusInterop;
using Newtonsoft.Json;
using Intuit.Dalvevik.ServiceBusWindows.Logging;
using Intuit.Dalvevik.ServiceBusWindows;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public class JavaScriptServiceBus
    {
        private V8ScriptEngine _v8Engine;
        /// <summary>
        /// Static, so one list serves all instances and WaitAll sees the same tasks no matter which
        /// bus created them.
        /// </summary>
        private static List<Task> _taskList = new List<Task>();

        /// <summary>
        /// Blocks the calling thread on the tasks currently in the shared list, then scans the list
        /// and loops again while the scan flags a task as not completed.
        /// </summary>
        public static void WaitAll()
        {
            bool loopContinue = false;
            do
            {
                Task.WaitAll(_taskList.ToArray());
                foreach (Task t in _taskList)
                {
                    loopContinue = false;
                    if (!(t.IsCompleted == true) && !(t.IsCanceled == true && t.IsFaulted == true))
                    {
                        loopContinue = true;
                        continue;
                    }
                    _taskList.Remove(t);
                }
            } while (loopContinue);
        }

        public JavaScriptServiceBus(V8ScriptEngine engine)
        {
            this._v8Engine = engine;
        }

        /// <summary>
        /// Converts undefined headers and resource to empty strings, then tags the request with a
        /// fresh GUID string. The script callback is registered under that id before
        /// ManagedServiceBus.asyncGET starts, so the id is already known when the request goes out.
        /// The return value is whatever ManagedServiceBus.asyncGET returns.
        /// </summary>
        public object asyncGET(dynamic uri, dynamic headers, dynamic resource, dynamic responseHandlerFunc)
        {
            // Undefined string converted to empty string
            headers = UndefinedStringCheck(headers);
            resource = UndefinedStringCheck(resource);
            
            var responseHandlerId = Guid.NewGuid().ToString();
            Logger.Trace("JavaScriptServiceBus-asyncGET : URI - " + uri + " ResponseHandler Id - " + responseHandlerId);
            JavaScriptResponseHandler responseHandler = new JavaScriptResponseHandler(responseHandlerId, responseHandlerFunc);
            // Registration must come first because the request carries only the id, not the
            // callback.
            ManagedServiceBus.registerResponseHandler(responseHandlerId, responseHandler);

            return ManagedServiceBus.asyncGET(uri, headers, resource, responseHandlerId); 
        }

        /// <summary>
        /// Same id-and-callback sequence as asyncGET, ending in ManagedServiceBus.asyncDELETE.
        /// </summary>
        public object asyncDELETE(dynamic uri, dynamic headers, dynamic resource, dynamic responseHandlerFunc)
        {
            // Undefined string converted to empty string
            headers = UndefinedStringCheck(headers);
            resource = UndefinedStringCheck(resource);
            
            var responseHandlerId = Guid.NewGuid().ToString();
            Logger.Trace("JavaScriptServiceBus-asyncDELETE : URI - " + uri + " ResponseHandler Id - " + responseHandlerId);
            JavaScriptResponseHandler responseHandler = new JavaScriptResponseHandler(responseHandlerId, responseHandlerFunc);
            ManagedServiceBus.registerResponseHandler(responseHandlerId, responseHandler);

	        return ManagedServiceBus.asyncDELETE(uri, headers, resource, responseHandlerId);           
        }

        /// <summary>
        /// Like asyncGET, but it also carries a body. An undefined content is sent as an empty
        /// string too, so a script that passes no body still posts "" rather than the Undefined
        /// marker.
        /// </summary>
        public object asyncPOST(dynamic uri, dynamic headers, dynamic resource, dynamic content, dynamic responseHandlerFunc)
        { 
            // Undefined string converted to empty string
            headers = UndefinedStringCheck(headers);
            resource = UndefinedStringCheck(resource);
            content = UndefinedStringCheck(content);
            
            var responseHandlerId = Guid.NewGuid().ToString();
            Logger.Trace("JavaScriptServiceBus-asyncPOST : URI - " + uri + " ResponseHandler Id - " + responseHandlerId);
            JavaScriptResponseHandler responseHandler = new JavaScriptResponseHandler(responseHandlerId, responseHandlerFunc);
            ManagedServiceBus.registerResponseHandler(responseHandlerId, responseHandler);

	        return ManagedServiceBus.asyncPOST(uri, headers, resource, content, responseHandlerId);           
        }

        /// <summary>
        /// Same sequence as asyncPOST, with content normalised, ending in
        /// ManagedServiceBus.asyncPUT.
        /// </summary>
        public object asyncPUT(dynamic uri, dynamic headers, dynamic resource, dynamic content, dynamic responseHandlerFunc)
        {
            // Undefined string converted to empty string
            headers = UndefinedStringCheck(headers);
            resource = UndefinedStringCheck(resource);
            content = UndefinedStringCheck(content);
            
            var responseHandlerId = Guid.NewGuid().ToString();
            Logger.Trace("JavaScriptServiceBus-asyncPUT : URI - " + uri + " ResponseHandler Id - " + responseHandlerId);
            JavaScriptResponseHandler responseHandler = new JavaScriptResponseHandler(responseHandlerId, responseHandlerFunc);
            ManagedServiceBus.registerResponseHandler(responseHandlerId, responseHandler);

	        return ManagedServiceBus.asyncPUT(uri, headers, resource, content, responseHandlerId);
        }

        /// <summary>
        /// Sync calls skip UndefinedStringCheck and register no handler, so the script's arguments
        /// reach ManagedServiceBus unchanged and the result comes back as the return value.
        /// </summary>
        public object syncGET(dynamic uri, dynamic headers, dynamic resource)
        {
	        return ManagedServiceBus.SyncGet(uri, headers, resource);
        }

        public object syncDELETE(dynamic uri, dynamic headers, dynamic resource)
        {
	        return ManagedServiceBus.SyncDelete(uri, headers, resource);
        }

        public object syncPOST(dynamic uri, dynamic headers, dynamic resource, dynamic content)
        {
            return ManagedServiceBus.SyncPost(uri, headers, resource, content);
        }

        public object syncPUT(dynamic uri, dynamic headers, dynamic resource, dynamic content)
        {
	        return ManagedServiceBus.SyncPut(uri, headers, resource, content);
        }

        /// <summary>
        /// Waits the given milliseconds on a task, then calls func with the six parameters in a
        /// continuation. With a null func nothing is scheduled.
        /// </summary>
        public void SetTimeout(dynamic func, dynamic milliseconds, 
                               dynamic param1, dynamic param2, dynamic param3, 
                               dynamic param4, dynamic param5, dynamic param6)
        {
            bool dd = (func != null);
            if (dd)
            {
                try
                {
                    Logger.Trace("JavaScriptServiceBus-SetTimeout: " + func.ToString());
                    // TaskScheduler.FromCurrentSynchronizationContext throws
                    // InvalidOperationException when the current thread has no
                    // SynchronizationContext. Installing a default one here lets the continuation
                    // be scheduled, and a default context posts it to the thread pool. Without a
                    // context the exception is caught below and only logged.
                    if (ServiceBus.IsMultiThreadAllowed)
                    {
                        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                    }

                    // The try block covers only the setup of the tasks. An exception thrown later
                    // by func inside the continuation ends up in the continuation task and is not
                    // logged here.
                    Task.Factory.StartNew(() =>
                    {
                        Logger.Debug("JavaScriptServiceBus.SetTimeout() running on thread: " + Thread.CurrentThread.ManagedThreadId);
                        // The delay happens on the task's thread, so the script caller returns at
                        // once rather than sleeping.
                        Thread.Sleep(milliseconds);
                    })
                    .ContinueWith((ant) =>
                    {
                        Logger.Debug("JavaScriptServiceBus.SetTimeout() Continues on thread: " + Thread.CurrentThread.ManagedThreadId);
                        return func(param1, param2, param3, param4, param5, param6);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                catch (Exception ex)
                {
                    Logger.Error("JavaScriptServiceBus-SetTimeout Exception" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Works like SetTimeout with no delay: the first task only logs, and func runs in the
        /// continuation with the same synchronization-context handling.
        /// </summary>
        public void SetImmediate(dynamic func, 
                                 dynamic param1, dynamic param2, dynamic param3, 
                                 dynamic param4, dynamic param5, dynamic param6)
        {
            bool dd = (func != null);
            if (dd)
            {
                try
                {
                    Logger.Trace("JavaScriptServiceBus-SetImmediate: " + func.ToString());
                    if (ServiceBus.IsMultiThreadAllowed)
                    {
                        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                    }

                    Task.Factory.StartNew(() =>
                    {
                        Logger.Debug("JavaScriptServiceBus.SetImmediate() running on thread: " + Thread.CurrentThread.ManagedThreadId);
                    })
                    .ContinueWith((ant) =>
                    {
                        Logger.Debug("JavaScriptServiceBus.SetImmediate() Continues on thread: " + Thread.CurrentThread.ManagedThreadId);
                        return func(param1, param2, param3, param4, param5, param6);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                catch (Exception ex)
                {
                    Logger.Error("JavaScriptServiceBus-SetImmediate Exception" + ex.Message);
                }
            }
       }

        /// <summary>
        /// ClearScript passes Microsoft.ClearScript.Undefined for a JavaScript argument that is
        /// undefined. Only that marker becomes an empty string; null and every other value come
        /// back unchanged.
        /// </summary>
        static object UndefinedStringCheck(dynamic inputString)
        {
            if (inputString is Microsoft.ClearScript.Undefined)
            {
                inputString = "";
            }

            return inputString;
        }

        /// <summary>
        /// Hands the response to the handler that ManagedServiceBus registered under
        /// responseHandlerId. It returns true unconditionally, whatever the lookup or the handler
        /// does.
        /// </summary>
        public object invokeResponseHandler(dynamic responseHandlerId, dynamic response)
        {
            Logger.Trace("JavaScriptServiceBus-invokeResponseHandler : handlerId - " + responseHandlerId + " Response - " + response);
            ManagedServiceBus.invokeResponseHandler(responseHandlerId, response);
            return true;
        }

        /// <summary>
        /// Each log method turns the script value into text with ToString before passing it to the
        /// matching Logger level.
        /// </summary>
        public void logTrace(dynamic message)
        {
            Logger.Trace(message.ToString() as string);
        }

        public void logDebug(dynamic message)
        {
            Logger.Debug(message.ToString() as string);
        }

        public void logInfo(dynamic message)
        {
            Logger.Info(message.ToString() as string);
        }

        public void logWarn(dynamic message)
        {
            Logger.Warn(message.ToString() as string);
        }

        public void logError(dynamic message)
        {
            Logger.Error(message.ToString() as string);
        }

        public void logFatal(dynamic message)
        {
            Logger.Fatal(message.ToString() as string);
        }      
    }
}
