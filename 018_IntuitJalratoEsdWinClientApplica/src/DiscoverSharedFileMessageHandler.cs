/*
 * Answers a broadcast asking whether this machine already holds a particular file for an
 * application. After confirming the application is registered and configured as a shared downloads
 * server, it searches a GlobalFileCache by file name, size and signature data. A match yields a
 * response carrying the local shared-downloads server address and the request's transaction id;
 * any failed check or a miss yields null, so no reply is sent.
 */
using System;
using System.Reflection;
using Intuit.Jalrato.Esd.Client.BusinessLogic;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Ipc.Remoting;
using Intuit.Jalrato.Esd.Core.Portable.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
	public class DiscoverSharedFileMessageHandler : IBroadcastMessageHandler
    {
        private static ClientLogger mLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created once per handler instance and reused for every request it handles.
        /// </summary>
        private GlobalFileCache mGlobalFileCache;

		public DiscoverSharedFileMessageHandler()
		{
            mGlobalFileCache = new GlobalFileCache();
		}

		public bool CanHandle(BroadcastMessage message)
		{
			// Handle uses the cast result directly, so it depends on this type test having passed.
			return message is DiscoverSharedFileRequest;
		}

		public BroadcastMessage Handle(BroadcastMessage message)
		{
			DiscoverSharedFileRequest request = message as DiscoverSharedFileRequest;

            if (!ApplicationDescriptor.IsRegistered(request.ApplicationId))
			{
                mLog.Debug("App not registered: " + request.ApplicationId);
				return null;
			}

            ApplicationSettings settings = ConfigurationManager.GetSettings(request.ApplicationId);
			if (!settings.SharedDownloadsServer)
			{
                mLog.Debug("App not shared downloadsserver: " + request.ApplicationId);
				return null;
			}

            if (request != null)
            {
                mLog.Debug("Searching for file " + request.FileName);
                // A non-null path means a cached file matched name, size and signature; the path
                // is only logged, and the response names this machine's server instead.
                string result = mGlobalFileCache.FindFile(request.FileName, request.FileSize, request.SignatureData);
                if (result != null)
                {
                    mLog.Debug("Found match: " + result);
                    return GenerateResponse(request.TransactionId);
                }
            }

            mLog.Debug("Failed to find any files matching the content of " + request.FileName);
            return null;
        }

        /// <summary>
        /// The address is read on each call, so each reply carries the current server address.
        /// </summary>
        private DiscoverSharedFileResponse GenerateResponse(string transactionId)
        {
            string address = SharedDownloadsTcpRemotingServer.GetRemoteServerAddress();
            return new DiscoverSharedFileResponse(transactionId, address);
        }
    }
}
