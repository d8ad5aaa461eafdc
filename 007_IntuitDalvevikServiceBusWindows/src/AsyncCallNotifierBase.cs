/*
 * Abstract base for async call notifiers; it adds no members to the interop interface it
 * implements.
 */
using Intuit.Dalvevik.ServiceBusInterop;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public abstract class AsyncCallNotifierBase : IAsyncCallNotifierInterop
    {
    }
}
