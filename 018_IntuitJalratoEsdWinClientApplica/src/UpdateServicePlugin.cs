/*
 * Start brings up, in order, the IPC channel that publishes ElevatedUtilities, the TCP remoting
 * server for shared downloads, the UDP broadcast listener and the three workers. Stop disposes the
 * workers and the listener, then unregisters both channels. The channel and listener fields are
 * assigned only in Start, so Stop requires Start to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Ipc;
using Intuit.Jalrato.Esd.WinClient.Application.UpdateService;
using Intuit.Jalrato.Esd.WinClient.Ipc.Remoting;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
    /// <summary>
    /// The update service's plug-in, which 017 starts through 003's ServiceGateway: the check, download and
    /// install workers, ElevatedUtilities over IPC for the applications' settings, and the shared downloads
    /// server (the broadcast listener with its three handlers, and the remoting server they name).
    /// </summary>
    public class UpdateServicePlugin : ServicePlugin
    {
        private static readonly ClientLogger sLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Filled by Start and emptied by Stop, so a later Start adds a fresh set of workers.
        /// </summary>
        private readonly List<BackgroundWorker> mWorkers = new List<BackgroundWorker>();
        private IpcChannel mIpcChannel;
        private BroadcastListener mBroadcastListener;

        public UpdateServicePlugin()
            : base("UpdateService")
        {
        }

        public override void Start()
        {
            sLog.Info("Starting " + PluginName);

            // The applications of every user call it.
            Hashtable properties = new Hashtable { { "portName", NetworkUtilities.IpcPipeName }, { "authorizedGroup", OSUtilities.GetLocalizedEveryoneAccountName() } };
            // The group is looked up by its localized name because the Everyone account's name
            // depends on the language of Windows.
            mIpcChannel = new IpcChannel(properties, null, null);
            // The false argument registers the channel without requiring security
            // (ensureSecurity).
            ChannelServices.RegisterChannel(mIpcChannel, false);
            // Publishes a single ElevatedUtilities instance at the proxy's URI, so every caller
            // shares that one object.
            RemotingServices.Marshal(new ElevatedUtilities(), ElevatedUtilitiesProxy.Uri);

            // Other machines reach the remoting server at this machine's first IPv4 address.
            IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            SharedDownloadsTcpRemotingServer.Start(address, 0);
            GlobalSettings.SharedDownloadsSettings sharedDownloads = ConfigurationManager.GetGlobalSettings().SharedDownloads;
            // Listens on every local address at the configured UDP port and group address, passing
            // each message to the three handlers.
            mBroadcastListener = new BroadcastListener(new IPEndPoint(IPAddress.Any, sharedDownloads.ServerUdpPort), sharedDownloads.UdpGroupAddress,
                new DiscoverSharedDownloadsServerMessageHandler(), new DiscoverSharedFileMessageHandler(), new DiscoverSharedMessagesMessageHandler());
            mBroadcastListener.Start();
            sLog.Info("Shared downloads server " + SharedDownloadsTcpRemotingServer.GetRemoteServerAddress() + ", broadcasts on " + mBroadcastListener.LocalEndPoint);

            mWorkers.Add(new CheckForUpdatesWorker());
            mWorkers.Add(new DownloadUpdatesWorker());
            mWorkers.Add(new InstallUpdatesWorker());
            foreach (BackgroundWorker worker in mWorkers)
            {
                // The workers start only after the IPC, TCP and broadcast servers are up.
                worker.Start();
            }
        }

        public override void Stop()
        {
            sLog.Info("Stopping " + PluginName);
            foreach (BackgroundWorker worker in mWorkers)
            {
                // Workers are disposed in the order they were started.
                worker.Dispose();
            }
            mWorkers.Clear();
            mBroadcastListener.Dispose();
            // The TCP server's channel is found by its name, SharedDownloads. The listener has
            // already been disposed before either channel is removed.
            ChannelServices.UnregisterChannel(ChannelServices.GetChannel("SharedDownloads"));
            ChannelServices.UnregisterChannel(mIpcChannel);
        }
    }
}
