/*
 * Abstract base that joins the interop response handler interface with IAsyncResponseHandler,
 * leaving the response, reset and wait members to subclasses.
 */
using System;
using Intuit.Dalvevik.ServiceBusInterop;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public abstract class ResponseHandlerBase : IResponseHandlerInterop, IAsyncResponseHandler
    {
        public abstract String AvailableResponse { get; set; }

        public abstract void Reset();

        public abstract void WaitForResponse();
    }
}
