/*
 * Answers a broadcast asking which machine serves shared downloads for an application. It replies
 * with the address of the local shared-downloads remoting server only when the application is
 * registered here and its settings mark this machine as a shared downloads server; otherwise it
 * returns null and sends no reply.
 */
using System;
using System.Reflection;
using Intuit.Jalrato.Esd.Client.BusinessLogic;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Ipc.Remoting;
using Intuit.Jalrato.Esd.Core.Portable.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
	public class DiscoverSharedDownloadsServerMessageHandler : IBroadcastMessageHandler
    {
        private static ClientLogger sLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

		public DiscoverSharedDownloadsServerMessageHandler()
		{

		}

		/// <summary>
		/// Dispatch relies on this type test; Handle assumes it passed and uses the cast result
		/// without a null check.
		/// </summary>
		public bool CanHandle(BroadcastMessage message)
		{
			return message is DiscoverSharedDownloadsServerRequest;
		}

		public BroadcastMessage Handle(BroadcastMessage message)
		{
			DiscoverSharedDownloadsServerRequest request = message as DiscoverSharedDownloadsServerRequest;

            sLog.Debug("Handling " + request.TransactionId + " from " + message.MachineName);
			// Both checks must pass before the local server address is exposed to the requester.
			if (!ApplicationDescriptor.IsRegistered(request.ApplicationId))
            {
                sLog.Debug("Not responding to request: AppId not registered");
				return null;
            }

			ApplicationSettings settings = ConfigurationManager.GetSettings(request.ApplicationId);
			if (!settings.SharedDownloadsServer)
            {
                sLog.Debug("Not responding to request: Not a SharedDownloadsServer");
				return null;
            }

            string url = SharedDownloadsTcpRemotingServer.GetRemoteServerAddress();
            sLog.Debug("Responding with url = " + url);
            // The request's transaction id is echoed so the requester can pair the response with
            // its broadcast.
            return new DiscoverSharedDownloadsServerResponse(request.TransactionId, url);
		}
	}
}
