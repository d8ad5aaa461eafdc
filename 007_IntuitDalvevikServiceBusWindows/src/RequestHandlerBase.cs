/*
 * Abstract base for request handlers such as RemoteRequestHandler; it adds nothing to the interop
 * interface it implements.
 */
using Intuit.Dalvevik.ServiceBusInterop;
using Intuit.Dalvevik.ServiceBusWindows.Exceptions;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public abstract class RequestHandlerBase : IRequestHandlerInterop
    {
    }
}
