/*
 * Reads and writes the client version kept in the State table and two per-application shared
 * downloads flags kept as Application columns, in the store of the folder given to the base
 * accessor. Each call opens its own connection through the helper, so each write commits by
 * itself.
 */
namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// The client version that keeps an application store, and each application's own shared
    /// downloads client and server choices.
    /// </summary>
    public class ApplicationDataAccessor : ApplicationStoreDataAccessor
    {
        public ApplicationDataAccessor(string directory)
            : base(directory)
        {
        }

        public string ClientVersion
        {
            // Null when State has no row or its ClientVersion is NULL.
            get { return (string) mPersistenceHelper.ExecuteNonTransactedScalar("SELECT ClientVersion FROM State;"); }
            // With no WHERE clause this sets every State row, and writes nothing when the table is
            // empty.
            set { mPersistenceHelper.ExecuteNonQuery("UPDATE State SET ClientVersion = @p0;", value); }
        }

        public bool GetSharedDownloadsClient(string applicationId)
        {
            // The helper returns a column declared BIT as bool, so the cast holds; a NULL comes
            // back as null and the unboxing throws.
            return (bool) GetApplicationValue(applicationId, "SharedDownloadsClient");
        }

        public void SetSharedDownloadsClient(string applicationId, bool sharedDownloadsClient)
        {
            SetApplicationValue(applicationId, "SharedDownloadsClient", sharedDownloadsClient);
        }

        public bool GetSharedDownloadsServer(string applicationId)
        {
            return (bool) GetApplicationValue(applicationId, "SharedDownloadsServer");
        }

        public void SetSharedDownloadsServer(string applicationId, bool sharedDownloadsServer)
        {
            SetApplicationValue(applicationId, "SharedDownloadsServer", sharedDownloadsServer);
        }
    }
}
