/*
 * Contract for a handler whose response can be reset, waited for and then read.
 */
using System;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    interface IAsyncResponseHandler
    {
        String AvailableResponse { get; set; }
        void Reset();
        void WaitForResponse();
    }
}
