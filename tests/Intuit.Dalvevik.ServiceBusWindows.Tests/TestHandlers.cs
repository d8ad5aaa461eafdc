/*
 * Shared test helpers. An attribute skips script tests on non-x64 processes, EchoHandler answers
 * each call with its method and arguments, CapturingLogger keeps every bus log line, and Bus.Await
 * sends one async call and blocks until its reply arrives. The assembly attribute keeps tests from
 * overlapping on the process-wide bus.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using Intuit.Dalvevik.ServiceBusWindows.Logging;
using Xunit;

// The bus, its logger and its failure events are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Intuit.Dalvevik.ServiceBusWindows.Tests
{
    /// <summary>
    /// Only a linux-x64 native V8 library is served, so script tests run on x64 only.
    /// </summary>
    public sealed class JavaScriptFactAttribute : FactAttribute
    {
        public JavaScriptFactAttribute()
        {
            // Checks the running process's architecture, not the machine's.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            {
                Skip = "No linux-arm64 native V8 package is served (only Microsoft.ClearScript.V8.Native.linux-x64)";
            }
        }
    }

    /// <summary>
    /// An endpoint that answers each call with its method and arguments.
    /// </summary>
    class EchoHandler : RequestHandlerBase
    {
        /// <summary>
        /// Reply format the tests compare against: method name, then headers, resource and, where
        /// given, content, separated by single spaces.
        /// </summary>
        public override string syncGET(string h, string r) { return "GET " + h + " " + r; }
        public override string syncPOST(string h, string r, string c) { return "POST " + h + " " + r + " " + c; }
        public override string syncPUT(string h, string r, string c) { return "PUT " + h + " " + r + " " + c; }
        public override string syncDELETE(string h, string r) { return "DELETE " + h + " " + r; }
        /// <summary>
        /// Each async variant answers right away by passing the matching sync reply to the response
        /// handler under the caller's id.
        /// </summary>
        public override void asyncGET(string h, string r, string id) { ServiceBus.InvokeResponseHandler(id, syncGET(h, r)); }
        public override void asyncPOST(string h, string r, string c, string id) { ServiceBus.InvokeResponseHandler(id, syncPOST(h, r, c)); }
        public override void asyncPUT(string h, string r, string c, string id) { ServiceBus.InvokeResponseHandler(id, syncPUT(h, r, c)); }
        public override void asyncDELETE(string h, string r, string id) { ServiceBus.InvokeResponseHandler(id, syncDELETE(h, r)); }
    }

    class CapturingLogger : ILogger
    {
        /// <summary>
        /// A concurrent queue accepts messages from any thread and can be enumerated by
        /// Assert.Contains while more arrive.
        /// </summary>
        public readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();
        public void Debug(object message) { Messages.Enqueue(message.ToString()); }
        public void Error(object message) { Messages.Enqueue(message.ToString()); }
        public void Fatal(object message) { Messages.Enqueue(message.ToString()); }
        public void Info(object message) { Messages.Enqueue(message.ToString()); }
        public void Trace(object message) { Messages.Enqueue(message.ToString()); }
        public void Warn(object message) { Messages.Enqueue(message.ToString()); }
    }

    static class Bus
    {
        /// <summary>
        /// Sends one async call through the queue and returns the reply its handler got.
        /// </summary>
        public static string Await(Func<string, bool> send)
        {
            // Starts the bus's async queue processing before anything is sent.
            ServiceBusAsyncRequestManager.BeginProcessAsyncQ();
            // A fresh id per call keeps replies from different calls apart.
            string id = Guid.NewGuid().ToString();
            using (var handler = new AsyncResponseHandler(id))
            {
                // Registered before sending, so a reply delivered during the send itself (as
                // EchoHandler does) still finds its handler.
                ServiceBus.RegisterResponseHandler(id, handler);
                Assert.True(send(id));
                // SpinUntil polls WaitOne for up to 10,000 ms. On timeout it returns false and the
                // assert fails with "no reply".
                Assert.True(SpinWait.SpinUntil(handler.WaitOne, 10000), "no reply");
                // The reply is read before the using block disposes the handler.
                return handler.AvailableResponse;
            }
        }
    }
}
