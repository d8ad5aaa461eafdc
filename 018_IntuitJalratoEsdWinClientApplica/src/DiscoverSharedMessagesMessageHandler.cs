/*
 * Answers a broadcast asking whether this machine has checked for messages more recently than the
 * requester. It first requires a local data directory for the application, then registration, then
 * the shared-downloads-server setting. It reads this machine's last server check time from that
 * directory and replies with its server address and that time only when the requester has no time
 * or an older one. Every other path returns null, meaning no reply.
 */
using System;
using System.Reflection;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.Client.DataAccess;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Ipc.Remoting;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
	public class DiscoverSharedMessagesMessageHandler : IBroadcastMessageHandler
    {
        private static ClientLogger mLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

		public DiscoverSharedMessagesMessageHandler()
		{

		}

		public bool CanHandle(BroadcastMessage message)
		{
			return message is DiscoverSharedMessagesRequest;
		}

		public BroadcastMessage Handle(BroadcastMessage message)
		{
			DiscoverSharedMessagesRequest request = message as DiscoverSharedMessagesRequest;
			// A null path means this application has no local persistent store, so there is
			// nothing to compare against.
			string path = ClientDirectoryUtilities.FindApplicationDataDirectory(request.ApplicationId);
			if (path == null)
			{
                mLog.Debug("The application persistence directory doesn't exist");
			    return null;
			}

		    if (!ApplicationDescriptor.IsRegistered(request.ApplicationId))
		    {
		        mLog.Debug("App not registered: " + request.ApplicationId);
		        return null;
		    }

            ApplicationSettings settings = ConfigurationManager.GetSettings(request.ApplicationId);
            if (!settings.SharedDownloadsServer)
		    {
                mLog.Debug("App not shared downloads server: " + request.ApplicationId);
                return null;
		    }

            mLog.Debug("Searching for messages later than " + request.LastServerCheck);
            DeliveryTargetBaseDataAccessor dataAccess = new DeliveryTargetBaseDataAccessor(path);
            // No recorded check means this machine has no messages to offer, so no reply is sent.
            DateTime? lastServerCheck = dataAccess.GetLastServerCheck(request.ApplicationId);
		    if (!lastServerCheck.HasValue)
            {
                mLog.Debug("Haven't checked for messages");
                return null;
            }

            // E.g. requester at 09:00 and local check at 10:00 gives a reply; requester at 10:00
            // or later gives none. A requester with no time always gets a reply.
            if (!request.LastServerCheck.HasValue || request.LastServerCheck.Value < lastServerCheck.Value)
		    {
                mLog.Debug("Generating response");
                return GenerateResponse(request.TransactionId, lastServerCheck);
		    }

            mLog.Debug("The client has checked for messages more recently than the server");
            return null;
		}

        private DiscoverSharedMessagesResponse GenerateResponse(string transactionId, DateTime? lastServerCheck)
        {
            string address = SharedDownloadsTcpRemotingServer.GetRemoteServerAddress();
            // The local check time is passed along so the requester can see how recent this
            // machine's messages are.
            return new DiscoverSharedMessagesResponse(transactionId, address, lastServerCheck);
        }
    }
}
