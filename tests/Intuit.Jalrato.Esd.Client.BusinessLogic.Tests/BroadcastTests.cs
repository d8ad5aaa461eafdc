/*
 * Checks shared-downloads server discovery end to end on the loopback address. A remoting server
 * and a broadcast listener start on OS-chosen ports, and the listener's handler answers discovery
 * requests with the remoting server's address. The test then sends a request, expects one matching
 * response, and calls GlobalFileCache over .NET Remoting at the address it received.
 */
using System;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.WinClient.Ipc.Remoting;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Tests
{
    public class BroadcastTests
    {
        /// <summary>Answers as a shared downloads server does, with the remoting server's address.</summary>
        private class ServerHandler : IBroadcastMessageHandler
        {
            /// <summary>
            /// Any other message type is left to other handlers.
            /// </summary>
            public bool CanHandle(BroadcastMessage message)
            {
                return message is DiscoverSharedDownloadsServerRequest;
            }

            public BroadcastMessage Handle(BroadcastMessage message)
            {
                // The response carries the request's transaction id, which the test checks to
                // match it to the request.
                return new DiscoverSharedDownloadsServerResponse(message.TransactionId, SharedDownloadsTcpRemotingServer.GetRemoteServerAddress());
            }
        }

        [Fact]
        public void ABroadcastRequestOnLoopbackGetsItsHandlersResponse()
        {
            // Port 0 lets the OS pick a free port. The address reported later includes the real
            // port.
            SharedDownloadsTcpRemotingServer.Start(IPAddress.Loopback, 0);
            using (var listener = new BroadcastListener(new IPEndPoint(IPAddress.Loopback, 0), null, new ServerHandler()))
            {
                listener.Start();
                var request = new DiscoverSharedDownloadsServerRequest { ApplicationId = Guid.NewGuid().ToString("B"), TransactionId = Guid.NewGuid().ToString() };

                // LocalEndPoint holds the port actually bound, since the listener was given port
                // 0.
                BroadcastMessage[] responses = BroadcastListener.Send(request, listener.LocalEndPoint, 1500);

                var response = Assert.IsType<DiscoverSharedDownloadsServerResponse>(Assert.Single(responses));
                Assert.Equal(request.TransactionId, response.TransactionId);
                Assert.StartsWith("tcp://127.0.0.1:", response.ServerAddress);
                ChannelServices.RegisterChannel(new TcpClientChannel(), false);
                var cache = (GlobalFileCache)Activator.GetObject(typeof(GlobalFileCache), response.ServerAddress);
                // A random file name is not in the cache, so null proves the remote call made the
                // round trip.
                Assert.Null(cache.FindFile(Guid.NewGuid() + ".msi", 1, null));
            }
        }
    }
}
