using System;
using System.IO;
using System.Linq;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Broadcast;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads
{
    /// <summary>Looks for a shared downloads server of the application.</summary>
    [Serializable]
    public class DiscoverSharedDownloadsServerRequest : BroadcastMessage
    {
        public string ApplicationId { get; set; }
    }

    /// <summary>An answer that names the remoting server (SharedDownloadsTcpRemotingServer) to ask.</summary>
    [Serializable]
    public abstract class SharedDownloadsResponse : BroadcastMessage
    {
        protected SharedDownloadsResponse(string transactionId, string serverAddress)
        {
            TransactionId = transactionId;
            ServerAddress = serverAddress;
        }

        public string ServerAddress { get; private set; }
    }

    [Serializable]
    public class DiscoverSharedDownloadsServerResponse : SharedDownloadsResponse
    {
        public DiscoverSharedDownloadsServerResponse(string transactionId, string serverAddress)
            : base(transactionId, serverAddress)
        {
        }
    }

    /// <summary>Looks for a server that holds a file with this name, size and signature.</summary>
    [Serializable]
    public class DiscoverSharedFileRequest : BroadcastMessage
    {
        public string ApplicationId { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public SignatureData SignatureData { get; set; }
    }

    [Serializable]
    public class DiscoverSharedFileResponse : SharedDownloadsResponse
    {
        public DiscoverSharedFileResponse(string transactionId, string serverAddress)
            : base(transactionId, serverAddress)
        {
        }
    }

    /// <summary>Looks for a server that checked for messages after LastServerCheck.</summary>
    [Serializable]
    public class DiscoverSharedMessagesRequest : BroadcastMessage
    {
        public string ApplicationId { get; set; }
        public DateTime? LastServerCheck { get; set; }
    }

    [Serializable]
    public class DiscoverSharedMessagesResponse : SharedDownloadsResponse
    {
        public DiscoverSharedMessagesResponse(string transactionId, string serverAddress, DateTime? lastServerCheck)
            : base(transactionId, serverAddress)
        {
            LastServerCheck = lastServerCheck;
        }

        public DateTime? LastServerCheck { get; private set; }
    }

    /// <summary>
    /// The files that the applications of this machine have downloaded (their data folders),
    /// offered to other machines through the shared downloads server.
    /// </summary>
    public class GlobalFileCache : MarshalByRefObject
    {
        /// <summary>
        /// The path of a downloaded file with this name and size whose content matches the
        /// signature, or null.
        /// </summary>
        public string FindFile(string fileName, long fileSize, SignatureData signature)
        {
            return Directory.EnumerateFiles(ClientDirectoryUtilities.GetDataFileDirectory(), Path.GetFileName(fileName), SearchOption.AllDirectories)
                .FirstOrDefault(f => new FileInfo(f).Length == fileSize && FileManager.SignatureMatches(f, signature));
        }
    }

    /// <summary>
    /// The client of the shared downloads service that the update service (a Windows service)
    /// runs for the user's applications. That service is not running here: Available is false.
    /// </summary>
    public class CachedFileClientServiceProxy
    {
        public bool Available
        {
            get { return false; }
        }

        public DeliveryPackageData[] GetDeliveryPackages(string applicationId, string[] currentPackageIds, out DateTime? lastServerCheck)
        {
            throw new InvalidOperationException("The shared downloads service is not available");
        }

        public void HandleSharedDownloadSettingUpdated(string applicationId)
        {
            throw new InvalidOperationException("The shared downloads service is not available");
        }
    }

    public static class Utilities
    {
        public static string GetUniqueId(DeliveryPackageData package)
        {
            return package.GetUniqueId();
        }
    }
}
