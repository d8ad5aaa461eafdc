/*
 * Public static entry point that forwards each request, endpoint registration and handler call to
 * ManagedServiceBus, using this library's base classes in place of the interop types. Endpoints
 * are registered under a URI with a RequestHandlerBase, and requests then name that URI. Async
 * calls name a response handler id, and the response handler methods register, invoke and remove
 * the handler behind that id. SetLogger replaces the logger used across this library.
 */
using Intuit.Dalvevik.ServiceBusInterop;
using Intuit.Dalvevik.ServiceBusWindows.Logging;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public static class ServiceBus
    {
        public static bool IsMultiThreadAllowed { get; set; }

        public static string SyncGet(string endPointUri, string headers, string resource)
        {
            return ManagedServiceBus.SyncGet(endPointUri, headers, resource);
        }

        public static string SyncPut(string endPointUri, string headers, string resource, string content)
        {
            return ManagedServiceBus.SyncPut(endPointUri, headers, resource, content);
        }

        public static string SyncDelete(string endPointUri, string headers, string resource)
        {
            return ManagedServiceBus.SyncDelete(endPointUri, headers, resource);
        }

        public static string SyncPost(string endPointUri, string headers, string resource, string content)
        {
            return ManagedServiceBus.SyncPost(endPointUri, headers, resource, content);
        }

        public static string SyncHead(string endPointUri, string headers, string resource)
        {
            return ManagedServiceBus.SyncHead(endPointUri, headers, resource);
        }

        public static string SyncOptions(string endPointUri, string headers, string resource, string content)
        {
            return ManagedServiceBus.SyncOptions(endPointUri, headers, resource, content);
        }

        /// <summary>
        /// Unlike the sync calls, the async calls trace the endpoint and handler id before they
        /// forward.
        /// </summary>
        public static bool AsyncGet(string endPointUri, string headers, string resource, string responseHandlerId)
        {
            Logger.Trace("ServiceBus.Asyncget() : uri - " + endPointUri + " handlerId - " + responseHandlerId);
            return ManagedServiceBus.asyncGET(endPointUri, headers, resource, responseHandlerId);
        }

        public static bool AsyncPost(string endPointUri, string headers, string resource, string content, string responseHandlerId)
        {
            Logger.Trace("ServiceBus.AsyncPost() : uri - " + endPointUri + " handlerId - " + responseHandlerId);
            return ManagedServiceBus.asyncPOST(endPointUri, headers, resource, content, responseHandlerId);
        }

        public static string RegisterEndPoint(string endPointUri, RequestHandlerBase requestHandler)
        {
            return ManagedServiceBus.RegisterEndPoint(endPointUri, requestHandler);
        }

        public static bool IsEndPointRegistered(string endPointUri)
        {
            return ManagedServiceBus.IsEndPointRegistered(endPointUri);
        }

        /// <summary>
        /// The "as" cast gives null, rather than throwing, when the returned handler is not a
        /// RequestHandlerBase.
        /// </summary>
        public static RequestHandlerBase UnregisterEndPoint(string endPointUri)
        {
            return ManagedServiceBus.UnregisterEndPoint(endPointUri) as RequestHandlerBase;
        }

        public static string RegisterResponseHandler(string responseHandlerId, ResponseHandlerBase responseHandler)
        {
            return ManagedServiceBus.registerResponseHandler(responseHandlerId, responseHandler);
        }

        public static bool InvokeResponseHandler(string responseHandlerId, string response)
        {
            return ManagedServiceBus.invokeResponseHandler(responseHandlerId, response);
        }

        /// <summary>
        /// JavaScriptResponseHandler calls this after each response it handles; the "as" cast gives
        /// null for any handler that is not a ResponseHandlerBase.
        /// </summary>
        public static ResponseHandlerBase UnregisterResponseHandler(string responseHandlerId)
        {
            return ManagedServiceBus.unregisterResponseHandler(responseHandlerId) as ResponseHandlerBase;
        }

        public static bool ExecuteAsyncRequest()
        {
            return ManagedServiceBus.executeAsyncRequest();
        }

        public static void RegisterAsyncCallNotifier(AsyncCallNotifierBase asyncCallNotifier)
        {
            ManagedServiceBus.RegisterAsyncCallNotifier(asyncCallNotifier);
        }

        /// <summary>
        /// The "as" cast gives null, rather than throwing, when the removed notifier is not an
        /// AsyncCallNotifierBase.
        /// </summary>
        public static AsyncCallNotifierBase UnregisterAsyncCallNotifier()
        {
            return ManagedServiceBus.UnregisterAsyncCallNotifier() as AsyncCallNotifierBase;
        }

        /// <summary>
        /// A null logger throws ArgumentNullException; otherwise the new logger receives every
        /// later log call made in this library.
        /// </summary>
        public static void SetLogger(ILogger logger)
        {
            Logger.SetInstance(logger);
        }
    }
}
