/*
 * Lets one caller block until a response string arrives: handleResponse stores the text in
 * AvailableResponse and then signals a manual-reset event, which releases WaitForResponse or makes
 * WaitOne return true. The event stays signaled until Reset is called, so the handler must be
 * reset before it waits for a next response. Dispose removes the handler from ServiceBus by its ID
 * and frees the event.
 */
using System;
using System.Threading;
using Intuit.Dalvevik.ServiceBusWindows.Logging;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public class AsyncResponseHandler : ResponseHandlerBase, IDisposable
    {

        ManualResetEvent _syncEvent;
        private readonly string _responseHandlerId = string.Empty;

        public AsyncResponseHandler(string responseHandlerId)
        {
            this._responseHandlerId = responseHandlerId;
            this._syncEvent = new ManualResetEvent(false);
        }

        public override void Reset()
        {
            if (_syncEvent != null)
            {
                _syncEvent.Reset();
            }
        }
        public override void WaitForResponse()
        {
            if (_syncEvent != null)
            {
                _syncEvent.WaitOne();
            }
        }

        public bool WaitOne()
        {
            bool ret = false;
            if (_syncEvent != null)
            {
                // A zero timeout reports whether a response has arrived without blocking the
                // caller.
                ret = _syncEvent.WaitOne(0);
            }
            return ret;
        }
        public override void handleResponse(string response)
        {
            Logger.Trace("AsyncResponseHandler - handlerResponse() : For handler ID " + _responseHandlerId + " & response : " + response);
            // The response is stored before the signal, so a released waiter already sees it.
            AvailableResponse = response;
            if (_syncEvent != null)
            {
                _syncEvent.Set();
            }
          
        }


        public override string AvailableResponse { get; set; }


        public void Dispose()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            ServiceBus.UnregisterResponseHandler(_responseHandlerId);
            if (_syncEvent != null)
            {
                _syncEvent.Dispose();
            }
        }



    }
}
