/*
 * Finds the shared data folder under the machine-wide application data folder and its Logs
 * subfolder, creating them when needed; Logger keeps its log file in the Logs subfolder. The root
 * path is worked out once and cached in a static field. Both folders are created through one
 * helper that grants Everyone modify rights and LocalSystem full control, inherited by their
 * contents.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Security.Permissions;
using System.Security.AccessControl;

namespace Intuit.Jalrato.Esd.WinClient.Application.Updater
{
	internal class DirectoryUtilities
	{
		private static readonly string mRelativePath = @"Intuit\Common\Update Service\v4";
		private static string mDataDirectoryLocation = null;

		private static void CreateDirectoryIfMissing(string directoryPath)
		{
			if (Directory.Exists(directoryPath))
			{
				// An existing folder is left as it is, so its current permissions are never
				// changed.
				return;
			}

			try
			{
				System.Security.AccessControl.DirectorySecurity directorySecurity = new System.Security.AccessControl.DirectorySecurity();

				// Add specified rule for ""Everyone";
				directorySecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify,
											InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
											PropagationFlags.None, AccessControlType.Allow));

				// Add specified rule for "SYSTEM";
				directorySecurity.AddAccessRule(DirectoryUtilities.GetFileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null)));

				Directory.CreateDirectory(directoryPath, directorySecurity);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Failed to create directory with access rules: {0}", e);
				// The error goes to standard error and is rethrown, so callers such as the
				// Logger's static constructor see the failure.
				throw;
			}
		}

		private static FileSystemAccessRule GetFileSystemAccessRule(IdentityReference identity)
		{
			return new FileSystemAccessRule(identity, FileSystemRights.FullControl,
											InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
											PropagationFlags.None, AccessControlType.Allow);
		}

		public static DirectoryInfo GetLogFileDirectory()
		{
			string rootDirectory = DirectoryUtilities.GetRootDataDirectory();
			string logDirectory = Path.Combine(rootDirectory, @"Logs");

			CreateDirectoryIfMissing(logDirectory);

			return new DirectoryInfo(logDirectory);
		}

		internal static string GetRootDataDirectory()
		{
			// Only the first call builds and creates the path; later calls return the cached
			// string without checking that the folder still exists.
			if(DirectoryUtilities.mDataDirectoryLocation == null)
			{
				string commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				DirectoryUtilities.mDataDirectoryLocation = Path.Combine(commonApplicationData, DirectoryUtilities.mRelativePath);

				CreateDirectoryIfMissing(DirectoryUtilities.mDataDirectoryLocation);
			}

			return DirectoryUtilities.mDataDirectoryLocation;
		}
	}
}
