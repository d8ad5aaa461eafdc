/*
 * Keeps two lists of application ids in the global store, one table per shared downloads role,
 * through a base class that takes the table name. The client and server subclasses only supply
 * their table and expose the base's add, remove and list calls under role names. Each instance
 * opens the global store when created, installing it if needed, and every call then runs on its
 * own connection.
 */
using System.Collections.Generic;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Common;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// The applications of this machine that take part in shared downloads in one role: a
    /// table of application ids in the global store.
    /// </summary>
    public abstract class SharedDownloadsDataAccessor
    {
        /// <summary>
        /// This initializer runs for every new instance, before the constructor body, so each
        /// accessor repeats the install check.
        /// </summary>
        private readonly PersistenceHelper mPersistenceHelper = GlobalPersistenceManager.OpenStore();
        private readonly string mTable;

        protected SharedDownloadsDataAccessor(string table)
        {
            mTable = table;
        }

        public bool Exists(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // The helper returns null when no row matches, so a found id gives true.
            return mPersistenceHelper.ExecuteNonTransactedScalar("SELECT ApplicationId FROM " + mTable + " WHERE ApplicationId = @p0;", applicationId) != null;
        }

        protected void Add(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // When ApplicationId is unique in the table, adding an id twice is skipped without
            // error and leaves one row.
            mPersistenceHelper.ExecuteNonQuery("INSERT OR IGNORE INTO " + mTable + " (ApplicationId) VALUES (@p0);", applicationId);
        }

        protected void Remove(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // Removing an id that is not listed deletes nothing and raises no error.
            mPersistenceHelper.ExecuteNonQuery("DELETE FROM " + mTable + " WHERE ApplicationId = @p0;", applicationId);
        }

        protected string[] GetApplicationIds()
        {
            var ids = new List<string>();
            // Sorted by id, so the order is the same on every call; an empty table gives an empty
            // array.
            foreach (object[] row in mPersistenceHelper.ExecuteNonTransactedReader("SELECT ApplicationId FROM " + mTable + " ORDER BY ApplicationId;"))
                ids.Add((string) row[0]);
            return ids.ToArray();
        }
    }

    public class SharedDownloadsClientDataAccessor : SharedDownloadsDataAccessor
    {
        public SharedDownloadsClientDataAccessor()
            : base("SharedDownloadsClient")
        {
        }

        public void AddClient(string applicationId)
        {
            Add(applicationId);
        }

        public void RemoveClient(string applicationId)
        {
            Remove(applicationId);
        }

        public string[] GetClientApplicationIds()
        {
            return GetApplicationIds();
        }
    }

    public class SharedDownloadsServerDataAccessor : SharedDownloadsDataAccessor
    {
        public SharedDownloadsServerDataAccessor()
            : base("SharedDownloadsServer")
        {
        }

        public void AddServer(string applicationId)
        {
            Add(applicationId);
        }

        public void RemoveServer(string applicationId)
        {
            Remove(applicationId);
        }

        public string[] GetServerApplicationIds()
        {
            return GetApplicationIds();
        }
    }
}
