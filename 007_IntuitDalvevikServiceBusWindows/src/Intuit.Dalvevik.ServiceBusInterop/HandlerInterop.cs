namespace Intuit.Dalvevik.ServiceBusInterop
{
    /// <summary>
    /// An endpoint's handler as ManagedServiceBus calls it: sync calls return the response, async
    /// calls answer later through ManagedServiceBus.invokeResponseHandler with the given id.
    /// </summary>
    public abstract class IRequestHandlerInterop
    {
        public abstract string syncGET(string headers, string resource);
        public abstract string syncPOST(string headers, string resource, string content);
        public abstract string syncPUT(string headers, string resource, string content);
        public abstract string syncDELETE(string headers, string resource);
        public abstract void asyncGET(string headers, string resource, string responseHandlerId);
        public abstract void asyncPOST(string headers, string resource, string content, string responseHandlerId);
        public abstract void asyncPUT(string headers, string resource, string content, string responseHandlerId);
        public abstract void asyncDELETE(string headers, string resource, string responseHandlerId);
    }

    /// <summary>
    /// Receives the response of an async call registered under its id.
    /// </summary>
    public abstract class IResponseHandlerInterop
    {
        public abstract void handleResponse(string response);
    }

    /// <summary>
    /// The notifier the host registers with the bus; the bus keeps one at a time.
    /// </summary>
    public abstract class IAsyncCallNotifierInterop
    {
    }
}
