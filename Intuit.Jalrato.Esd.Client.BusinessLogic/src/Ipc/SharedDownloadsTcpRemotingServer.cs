using System.Collections;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;

namespace Intuit.Jalrato.Esd.WinClient.Ipc.Remoting
{
    /// <summary>
    /// Offers this machine's GlobalFileCache to other shared downloads clients over .NET remoting
    /// (TCP). The broadcast handlers answer with its address.
    /// </summary>
    public static class SharedDownloadsTcpRemotingServer
    {
        private const string sObjectUri = "GlobalFileCache";
        private static TcpServerChannel sChannel;

        public static void Start(IPAddress address, int port)
        {
            var properties = new Hashtable { { "name", "SharedDownloads" }, { "port", port }, { "bindTo", address.ToString() }, { "machineName", address.ToString() } };
            sChannel = new TcpServerChannel(properties, null);
            ChannelServices.RegisterChannel(sChannel, false);
            RemotingServices.Marshal(new GlobalFileCache(), sObjectUri);
        }

        /// <summary>The URL of the cache (tcp://address:port/GlobalFileCache); null until started.</summary>
        public static string GetRemoteServerAddress()
        {
            return sChannel == null ? null : sChannel.GetUrlsForUri(sObjectUri)[0];
        }
    }
}
