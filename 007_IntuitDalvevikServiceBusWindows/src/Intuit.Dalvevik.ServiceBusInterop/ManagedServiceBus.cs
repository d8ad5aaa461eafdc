/*
 * Routes calls between hosts and handlers through static tables guarded by one lock object:
 * endpoints by URI, response handlers by id, and a first-in, first-out queue of pending async
 * calls. Sync calls look up the handler and run it on the caller's thread. Async calls look up the
 * handler when they are queued, keep it in a closure, and run one at a time when a thread calls
 * executeAsyncRequest. A handler answers an async call by passing its id to invokeResponseHandler;
 * if nothing is registered under that id by then, the answer is dropped and false is returned.
 * Handler code never runs while the lock is held.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Intuit.Dalvevik.ServiceBusWindows;

namespace Intuit.Dalvevik.ServiceBusInterop
{
    /// <summary>
    /// The in-process bus: endpoints by URI, sync calls routed to the endpoint's handler, async
    /// calls queued until executeAsyncRequest runs them, and response handlers by id.
    /// </summary>
    public static class ManagedServiceBus
    {
        /// <summary>
        /// SyncOptions returns this string for any registered endpoint. HEAD runs the handler's
        /// syncGET, and OPTIONS never reaches the handler.
        /// </summary>
        private const string AllowedMethods = "GET, HEAD, POST, PUT, DELETE, OPTIONS";
        // executeAsyncRequest waits this long on an empty queue, so a loop over it does not spin.
        private const int EmptyQueueWaitMilliseconds = 100;

        /// <summary>
        /// One lock covers all the tables and the notifier, and it is also the monitor that Enqueue
        /// pulses and executeAsyncRequest waits on. UnregisterEndPoint takes it again through
        /// FindEndPoint, which works because C# locks are reentrant.
        /// </summary>
        private static readonly object _syncObj = new object();
        /// <summary>
        /// Keys are compared ordinally and case-sensitively. Registering a URI again replaces its
        /// handler without notice.
        /// </summary>
        private static readonly Dictionary<string, IRequestHandlerInterop> _endPoints = new Dictionary<string, IRequestHandlerInterop>();
        /// <summary>
        /// Ids come from the caller, so reusing an id overwrites the earlier handler.
        /// </summary>
        private static readonly Dictionary<string, IResponseHandlerInterop> _responseHandlers = new Dictionary<string, IResponseHandlerInterop>();
        /// <summary>
        /// Each entry already holds its handler, so unregistering the endpoint after a call is
        /// queued does not stop that call from running.
        /// </summary>
        private static readonly Queue<Action> _asyncRequests = new Queue<Action>();
        /// <summary>
        /// Holds one notifier: a second registration replaces the first, and
        /// UnregisterAsyncCallNotifier returns and clears whichever one is current.
        /// </summary>
        private static IAsyncCallNotifierInterop _asyncCallNotifier;

        /// <summary>
        /// Returns the URI it was given. A null URI throws from the dictionary.
        /// </summary>
        public static string RegisterEndPoint(string endPointUri, IRequestHandlerInterop requestHandler)
        {
            lock (_syncObj)
            {
                _endPoints[endPointUri] = requestHandler;
            }
            return endPointUri;
        }

        public static bool IsEndPointRegistered(string endPointUri)
        {
            return FindEndPoint(endPointUri) != null;
        }

        /// <summary>
        /// Returns the removed handler, or null when none was registered; removing an absent URI is
        /// not an error. Calls already queued for it still run.
        /// </summary>
        public static IRequestHandlerInterop UnregisterEndPoint(string endPointUri)
        {
            lock (_syncObj)
            {
                IRequestHandlerInterop handler = FindEndPoint(endPointUri);
                _endPoints.Remove(endPointUri);
                return handler;
            }
        }

        /// <summary>
        /// Each sync method captures its arguments in a lambda and lets Sync do the lookup, so an
        /// unregistered URI gets error JSON instead of an exception.
        /// </summary>
        public static string SyncGet(string endPointUri, string headers, string resource)
        {
            return Sync(endPointUri, handler => handler.syncGET(headers, resource));
        }

        public static string SyncPut(string endPointUri, string headers, string resource, string content)
        {
            return Sync(endPointUri, handler => handler.syncPUT(headers, resource, content));
        }

        public static string SyncDelete(string endPointUri, string headers, string resource)
        {
            return Sync(endPointUri, handler => handler.syncDELETE(headers, resource));
        }

        public static string SyncPost(string endPointUri, string headers, string resource, string content)
        {
            return Sync(endPointUri, handler => handler.syncPOST(headers, resource, content));
        }

        /// <summary>
        /// A GET whose body is dropped.
        /// </summary>
        public static string SyncHead(string endPointUri, string headers, string resource)
        {
            // HEAD still runs the handler's full GET, and an unregistered endpoint gets the error
            // JSON rather than an empty string.
            return Sync(endPointUri, handler => { handler.syncGET(headers, resource); return ""; });
        }

        /// <summary>
        /// Every handler answers the same methods, so a registered endpoint gets the one list.
        /// </summary>
        public static string SyncOptions(string endPointUri, string headers, string resource, string content)
        {
            // The resource and content arguments are ignored.
            return Sync(endPointUri, handler => AllowedMethods);
        }

        /// <summary>
        /// Returns as soon as the call is queued, before the handler runs; the answer comes later
        /// through the response handler registered under responseHandlerId.
        /// </summary>
        public static bool asyncGET(string endPointUri, string headers, string resource, string responseHandlerId)
        {
            return Enqueue(endPointUri, handler => handler.asyncGET(headers, resource, responseHandlerId));
        }

        public static bool asyncPOST(string endPointUri, string headers, string resource, string content, string responseHandlerId)
        {
            return Enqueue(endPointUri, handler => handler.asyncPOST(headers, resource, content, responseHandlerId));
        }

        public static bool asyncPUT(string endPointUri, string headers, string resource, string content, string responseHandlerId)
        {
            return Enqueue(endPointUri, handler => handler.asyncPUT(headers, resource, content, responseHandlerId));
        }

        public static bool asyncDELETE(string endPointUri, string headers, string resource, string responseHandlerId)
        {
            return Enqueue(endPointUri, handler => handler.asyncDELETE(headers, resource, responseHandlerId));
        }

        /// <summary>
        /// Runs the oldest queued request; false when none came within a short wait.
        /// </summary>
        public static bool executeAsyncRequest()
        {
            Action request;
            lock (_syncObj)
            {
                // Waits only when the queue is empty. Monitor.Wait releases the lock so Enqueue
                // can add an item and pulse, and it takes the lock back before the second check.
                if (_asyncRequests.Count == 0)
                {
                    Monitor.Wait(_syncObj, EmptyQueueWaitMilliseconds);
                }
                // The queue is checked again because the wait can end by timeout, or another
                // executor may take the item first. For example, if two executors wait on one
                // enqueue, PulseAll wakes both, and the second finds the queue empty and returns
                // false.
                if (_asyncRequests.Count == 0)
                {
                    return false;
                }
                request = _asyncRequests.Dequeue();
            }
            // The request runs outside the lock, so a handler that calls back into the bus does
            // not block it. The item is already dequeued, so if it throws, the exception reaches
            // the caller and the request is not retried.
            request();
            return true;
        }

        /// <summary>
        /// Returns the id it was given. Register it before starting the async call so the answer
        /// has somewhere to go.
        /// </summary>
        public static string registerResponseHandler(string responseHandlerId, IResponseHandlerInterop responseHandler)
        {
            lock (_syncObj)
            {
                _responseHandlers[responseHandlerId] = responseHandler;
            }
            return responseHandlerId;
        }

        /// <summary>
        /// False when no handler is registered under the id. The handler runs outside the lock,
        /// so it may unregister itself.
        /// </summary>
        public static bool invokeResponseHandler(string responseHandlerId, string response)
        {
            IResponseHandlerInterop handler;
            lock (_syncObj)
            {
                _responseHandlers.TryGetValue(responseHandlerId, out handler);
            }
            if (handler == null)
            {
                return false;
            }
            // The handler stays registered after it runs, so a later answer under the same id
            // reaches it as well, until unregisterResponseHandler is called.
            handler.handleResponse(response);
            return true;
        }

        /// <summary>
        /// Returns the removed handler, or null for an unknown id, in which case nothing changes.
        /// </summary>
        public static IResponseHandlerInterop unregisterResponseHandler(string responseHandlerId)
        {
            lock (_syncObj)
            {
                IResponseHandlerInterop handler;
                _responseHandlers.TryGetValue(responseHandlerId, out handler);
                _responseHandlers.Remove(responseHandlerId);
                return handler;
            }
        }

        public static void RegisterAsyncCallNotifier(IAsyncCallNotifierInterop asyncCallNotifier)
        {
            lock (_syncObj)
            {
                _asyncCallNotifier = asyncCallNotifier;
            }
        }

        public static IAsyncCallNotifierInterop UnregisterAsyncCallNotifier()
        {
            lock (_syncObj)
            {
                IAsyncCallNotifierInterop notifier = _asyncCallNotifier;
                _asyncCallNotifier = null;
                return notifier;
            }
        }

        /// <summary>
        /// The lock keeps lookups apart from dictionary writes on other threads. TryGetValue leaves
        /// the handler null when the URI is absent.
        /// </summary>
        private static IRequestHandlerInterop FindEndPoint(string endPointUri)
        {
            lock (_syncObj)
            {
                IRequestHandlerInterop handler;
                _endPoints.TryGetValue(endPointUri, out handler);
                return handler;
            }
        }

        /// <summary>
        /// An endpoint that is not registered gets the bus's error JSON.
        /// </summary>
        private static string Sync(string endPointUri, Func<IRequestHandlerInterop, string> call)
        {
            IRequestHandlerInterop handler = FindEndPoint(endPointUri);
            if (handler == null)
            {
                // All sync verbs share this path, so SyncHead and SyncOptions also return error
                // JSON for an unknown URI.
                return new ErrorJsonResponse().BuildErrorJson(endPointUri, "End point is not registered");
            }
            return call(handler);
        }

        /// <summary>
        /// False when the endpoint is not registered; else the call is queued and a waiting
        /// executeAsyncRequest is woken.
        /// </summary>
        private static bool Enqueue(string endPointUri, Action<IRequestHandlerInterop> call)
        {
            // The lookup happens now rather than when the request runs, so the queued call keeps
            // this handler even if the endpoint is later unregistered or replaced.
            IRequestHandlerInterop handler = FindEndPoint(endPointUri);
            if (handler == null)
            {
                return false;
            }
            lock (_syncObj)
            {
                _asyncRequests.Enqueue(() => call(handler));
                // PulseAll wakes every waiting executor; any that find the queue empty again
                // return false.
                Monitor.PulseAll(_syncObj);
            }
            return true;
        }
    }
}
