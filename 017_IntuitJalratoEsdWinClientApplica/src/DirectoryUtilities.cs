/*
 * Creates the service's data folders under the machine-wide common application data folder with a
 * fixed access list. GetRootDataDirectory builds the root path once, creates the folder if needed
 * and caches the path in a static field. GetLogFileDirectory adds a Logs folder below that root.
 * Both go through CreateDirectoryIfMissing, which leaves an existing folder and its permissions
 * untouched. Otherwise it creates the folder with read and execute for everyone and full control
 * for the local system account and administrators.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    /// <summary>
    /// This class provides utilities for dealing with directories in
    /// the local machine.
    ///</summary>
    static class DirectoryUtilities
    {
        // Use directory other than jul to avoid conflicts with QBW, etc.
        private static readonly string mRelativePath = Path.Combine(@"Intuit", @"Common", @"Update Service", @"v4");
        /// <summary>
        /// Stays null until the first GetRootDataDirectory call. After that the cached path is
        /// returned and the folder's existence is not checked again.
        /// </summary>
        private static string mDataDirectoryLocation = null;

        /// <summary>
        ///  Creates a directory and sets it up with the appropriate users, permissions and 
        ///  inheritance flags.
        /// </summary>
        /// <param name="directoryPath">The directory path to create.</param>
        public static void CreateDirectoryIfMissing(string directoryPath)
        {
            // Bail if the directory has already been created
            if (Directory.Exists(directoryPath))
            {
                // An existing folder keeps whatever access rules it already has; none of the rules
                // below are applied to it.
                return;
            }

            try
            {
                DirectorySecurity directorySecurity = new DirectorySecurity();
                // Blocks inherited rules and keeps none of them, so the new folder carries only
                // the three rules added below, and each of those passes on to subfolders and
                // files.
                directorySecurity.SetAccessRuleProtection(true, false);

                directorySecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.ReadAndExecute,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
                directorySecurity.AddAccessRule(GetFileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null)));
                directorySecurity.AddAccessRule(GetFileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null)));

                Directory.CreateDirectory(directoryPath, directorySecurity);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed to create directory with access rules", ex);
                // The exception is rethrown after being reported, so the caller decides what to
                // do. The logger's static constructor, for one, catches it and writes its own
                // message.
                throw;
            }
        }

        private static FileSystemAccessRule GetFileSystemAccessRule(IdentityReference identityReference)
        {
            return new FileSystemAccessRule(identityReference,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
        }

        public static DirectoryInfo GetLogFileDirectory()
        {
            string commonApplicationData = Path.Combine(GetRootDataDirectory(), "Logs");
            CreateDirectoryIfMissing(commonApplicationData);
            return new DirectoryInfo(commonApplicationData);
        }

        internal static string GetRootDataDirectory()
        {
            if (mDataDirectoryLocation == null)
            {
                // Create our data directory, CommonApplicationData
                string commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // The four segments of mRelativePath are appended to the common application data
                // folder, giving the fixed root under which Logs is placed.
                mDataDirectoryLocation = Path.Combine(commonApplicationData, mRelativePath);
                CreateDirectoryIfMissing(mDataDirectoryLocation);
            }

            return mDataDirectoryLocation;
        }
    }
}
