/*
 * Adapts a script callback into a response handler that is used once. The response text is passed
 * to the callback, and the handler then removes its own registration from ServiceBus.
 */
using System;
using Intuit.Dalvevik.ServiceBusWindows.Logging;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;
using Intuit.Dalvevik.ServiceBusInterop;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    class JavaScriptResponseHandler : IResponseHandlerInterop
    {
        private dynamic _functionCallback = null;
        private string _handlerId = "";

        public JavaScriptResponseHandler(string handlerId, object callBackFunction)
        {
            _functionCallback = callBackFunction;
            _handlerId = handlerId;
        }

        override public void handleResponse(string response)
        {
            Logger.Trace("JavaScriptResponseHandler : handlerId - " + _handlerId + " response - " + response);
            try
            {
                if (_functionCallback != null)
                {
                    // The callback is dynamic, so this call is bound at run time to whatever
                    // object was passed to the constructor.
                    _functionCallback(response);
                }
                else
                {
                    throw new System.Exception("Function call back is not registered");
                }
            }
            finally
            {
                // This runs in finally, so the handler is unregistered under its id even when the
                // callback throws or no callback was given.
                ServiceBus.UnregisterResponseHandler(_handlerId);
            }
        }
    }
}
