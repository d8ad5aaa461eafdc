/*
 * Uses the echo endpoint to check that the bus routes each HTTP method to the matching handler
 * method. It also covers registering and unregistering, the error JSON for an unknown endpoint,
 * and async calls answered through a response handler registered under a fresh id.
 */
using Intuit.Dalvevik.ServiceBusWindows;
using Xunit;

namespace Intuit.Dalvevik.ServiceBusWindows.Tests
{
    public class ServiceBusTests
    {
        [Fact]
        public void SyncCallsReachTheEndpointsHandlerByMethod()
        {
            var echo = new EchoHandler();
            ServiceBus.RegisterEndPoint("test://sync", echo);
            Assert.True(ServiceBus.IsEndPointRegistered("test://sync"));

            Assert.Equal("GET h r", ServiceBus.SyncGet("test://sync", "h", "r"));
            Assert.Equal("POST h r c", ServiceBus.SyncPost("test://sync", "h", "r", "c"));
            Assert.Equal("PUT h r c", ServiceBus.SyncPut("test://sync", "h", "r", "c"));
            Assert.Equal("DELETE h r", ServiceBus.SyncDelete("test://sync", "h", "r"));
            // EchoHandler overrides neither HEAD nor OPTIONS, so these replies are the defaults
            // supplied outside it.
            Assert.Equal("", ServiceBus.SyncHead("test://sync", "h", "r"));
            Assert.Equal("GET, HEAD, POST, PUT, DELETE, OPTIONS", ServiceBus.SyncOptions("test://sync", "h", "r", "c"));

            // Unregistering returns the very handler that was removed.
            Assert.Same(echo, ServiceBus.UnregisterEndPoint("test://sync"));
            Assert.False(ServiceBus.IsEndPointRegistered("test://sync"));
        }

        [Fact]
        public void AnUnregisteredEndpointGetsErrorJsonAndNoAsyncCall()
        {
            // An unknown endpoint still gets a reply: code 500 JSON naming the endpoint as source.
            Assert.Equal("{\"code\":500,\"content\":{\"status\":\"failed\",\"data\":\"End point is not registered\",\"source\":\"test://none\"}}",
                ServiceBus.SyncGet("test://none", "h", "r"));
            // Async calls to an unknown endpoint return false, and replying to an unknown
            // response-handler id returns false too.
            Assert.False(ServiceBus.AsyncGet("test://none", "h", "r", "id"));
            Assert.False(ServiceBus.InvokeResponseHandler("no-such-handler", "reply"));
        }

        [Fact]
        public void AsyncCallsAreAnsweredThroughTheirResponseHandler()
        {
            ServiceBus.RegisterEndPoint("test://async", new EchoHandler());

            Assert.Equal("GET h r", Bus.Await(id => ServiceBus.AsyncGet("test://async", "h", "r", id)));
            Assert.Equal("POST h r c", Bus.Await(id => ServiceBus.AsyncPost("test://async", "h", "r", "c", id)));
        }
    }
}
