using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Common;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// The client version that keeps an application store, and each application's own shared
    /// downloads client and server choices.
    /// </summary>
    public class ApplicationDataAccessor
    {
        private readonly PersistenceHelper mPersistenceHelper;

        public ApplicationDataAccessor(string directory)
        {
            mPersistenceHelper = new PersistenceHelper(ApplicationPersistenceManager.Instance.GetPersistentStoreFile(directory));
        }

        public string ClientVersion
        {
            get { return (string) mPersistenceHelper.ExecuteNonTransactedScalar("SELECT ClientVersion FROM State;"); }
            set { mPersistenceHelper.ExecuteNonQuery("UPDATE State SET ClientVersion = @p0;", value); }
        }

        public bool GetSharedDownloadsClient(string applicationId)
        {
            return GetFlag(applicationId, "SharedDownloadsClient");
        }

        public void SetSharedDownloadsClient(string applicationId, bool sharedDownloadsClient)
        {
            SetFlag(applicationId, "SharedDownloadsClient", sharedDownloadsClient);
        }

        public bool GetSharedDownloadsServer(string applicationId)
        {
            return GetFlag(applicationId, "SharedDownloadsServer");
        }

        public void SetSharedDownloadsServer(string applicationId, bool sharedDownloadsServer)
        {
            SetFlag(applicationId, "SharedDownloadsServer", sharedDownloadsServer);
        }

        /// <summary>
        /// False for an application that is not in the store.
        /// </summary>
        private bool GetFlag(string applicationId, string column)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            object value = mPersistenceHelper.ExecuteNonTransactedScalar("SELECT " + column + " FROM Application WHERE ApplicationId = @p0;", applicationId);
            return value != null && (bool) value;
        }

        private void SetFlag(string applicationId, string column, bool value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            mPersistenceHelper.ExecuteNonQuery("UPDATE Application SET " + column + " = @p1 WHERE ApplicationId = @p0;", applicationId, value);
        }
    }
}
