using System;
using System.Data.Common;
using System.IO;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Common;
using Microsoft.Data.Sqlite;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// Creates or upgrades one kind of store: a SQLite file of a fixed name in a folder, built
    /// from a schema script shipped in this assembly. The schema's version is the file's
    /// user_version.
    /// </summary>
    public class PersistenceManager
    {
        public enum PersistentStoreInstallStatus
        {
            NotInstalled,
            UpgradeRequired,
            Completed
        }

        private readonly string mFileName;
        private readonly string mSchemaResource;
        private readonly int mSchemaVersion;

        public PersistenceManager(string fileName, string schemaResource, int schemaVersion)
        {
            mFileName = fileName;
            mSchemaResource = schemaResource;
            mSchemaVersion = schemaVersion;
        }

        public string GetPersistentStoreFile(string directory)
        {
            return Path.Combine(directory, mFileName);
        }

        public bool PersistentStoreExists(string directory)
        {
            return directory != null && File.Exists(GetPersistentStoreFile(directory));
        }

        public PersistentStoreInstallStatus GetPersistentStoreInstallStatus(string directory)
        {
            if (!PersistentStoreExists(directory))
                return PersistentStoreInstallStatus.NotInstalled;
            long version = (long) new PersistenceHelper(GetPersistentStoreFile(directory)).ExecuteNonTransactedScalar("PRAGMA user_version;");
            return version < mSchemaVersion ? PersistentStoreInstallStatus.UpgradeRequired : PersistentStoreInstallStatus.Completed;
        }

        /// <summary>
        /// Creates the folder and the store when missing and applies the schema to a store that
        /// does not have it yet, in one transaction.
        /// </summary>
        public void InstallOrUpgradePersistentStore(string directory)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(directory, "directory");
            if (GetPersistentStoreInstallStatus(directory) == PersistentStoreInstallStatus.Completed)
                return;

            Directory.CreateDirectory(directory);
            string schema;
            using (Stream stream = typeof(PersistenceManager).Assembly.GetManifestResourceStream(mSchemaResource))
            using (var reader = new StreamReader(stream))
            {
                schema = reader.ReadToEnd();
            }

            var helper = new PersistenceHelper(GetPersistentStoreFile(directory), SqliteOpenMode.ReadWriteCreate);
            using (var connection = (SqliteConnection) helper.OpenConnection())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                SqliteCommand command = connection.CreateCommand();
                command.Transaction = transaction;
                command.CommandText = "PRAGMA user_version;";
                if ((long) command.ExecuteScalar() < mSchemaVersion)
                {
                    command.CommandText = schema + "PRAGMA user_version = " + mSchemaVersion + ";";
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }
    }

    /// <summary>
    /// The store of each application's data folder: registrations, delivery packages, download
    /// jobs, activity logs and settings.
    /// </summary>
    public static class ApplicationPersistenceManager
    {
        public static readonly PersistenceManager Instance = new PersistenceManager("Esd.sqlite", "Application.sql", 1);
    }

    /// <summary>
    /// The machine's store in the client's data folder: global settings and the shared
    /// downloads clients and servers. Installed on first use.
    /// </summary>
    internal static class GlobalPersistenceManager
    {
        internal static readonly PersistenceManager Instance = new PersistenceManager("Global.sqlite", "Global.sql", 1);

        internal static PersistenceHelper OpenStore()
        {
            string directory = ClientDirectoryUtilities.GetDataFileDirectory();
            Instance.InstallOrUpgradePersistentStore(directory);
            return new PersistenceHelper(Instance.GetPersistentStoreFile(directory));
        }
    }
}
