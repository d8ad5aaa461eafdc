using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// The client's folders, all under CommonApplicationData\Intuit\Common\Update Service\v4:
    /// Data\&lt;application id&gt; holds each application's store and, under Content, its
    /// downloaded packages; Logs holds the log files.
    /// </summary>
    public static class ClientDirectoryUtilities
    {
        private static readonly string sRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Intuit", "Common", "Update Service", "v4");

        /// <summary>
        /// The folder of every application's data folder; created when missing.
        /// </summary>
        public static string GetDataFileDirectory()
        {
            string directory = Path.Combine(sRoot, "Data");
            InitializeFileDirectory(directory);
            return directory;
        }

        public static string GetLogFileDirectory()
        {
            string directory = Path.Combine(sRoot, "Logs");
            InitializeFileDirectory(directory);
            return directory;
        }

        /// <summary>
        /// Where the application's data belongs, whether or not it exists yet.
        /// </summary>
        public static string GetApplicationDataDirectory(string applicationId)
        {
            return Path.Combine(GetDataFileDirectory(), applicationId);
        }

        /// <summary>
        /// The application's data folder, or null when it has none.
        /// </summary>
        public static string FindApplicationDataDirectory(string applicationId)
        {
            string directory = GetApplicationDataDirectory(applicationId);
            return Directory.Exists(directory) ? directory : null;
        }

        public static string GetApplicationIdFromApplicationDirectory(string applicationDirectory)
        {
            return Path.GetFileName(applicationDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        /// <summary>
        /// Where the packages of one delivery target are downloaded, e.g.
        /// Data\{app id}\Content\domain\name\version.
        /// </summary>
        public static string GetContentFileDirectory(string applicationId, DeliveryTargetData deliveryTarget)
        {
            return Path.Combine(GetApplicationDataDirectory(applicationId), "Content", deliveryTarget.Domain, deliveryTarget.Name, deliveryTarget.Version);
        }

        /// <summary>
        /// Where the update programs are installed: Common Files\Intuit\Update Service.
        /// </summary>
        public static string GetUpdateServiceProgramFilesDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Intuit", "Update Service");
        }

        /// <summary>
        /// Creates the folder, when missing, so that every user may change what is in it: the
        /// client runs as each user and as the service.
        /// </summary>
        public static void InitializeFileDirectory(string directory)
        {
            if (Directory.Exists(directory))
            {
                return;
            }
            DirectorySecurity security = new DirectorySecurity();
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None, AccessControlType.Allow));
            Directory.CreateDirectory(directory, security);
        }
    }
}
