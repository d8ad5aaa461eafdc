using System;
using System.Collections.Generic;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Common;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// The registered delivery targets of one application store, and the per-application
    /// settings that the shared downloads and metrics code read without the client API.
    /// </summary>
    public class DeliveryTargetBaseDataAccessor
    {
        protected string mDirectory;
        protected PersistenceHelper mPersistenceHelper;

        public DeliveryTargetBaseDataAccessor(string directory)
        {
            mDirectory = directory;
            mPersistenceHelper = new PersistenceHelper(ApplicationPersistenceManager.Instance.GetPersistentStoreFile(directory));
        }

        /// <summary>
        /// When the application's own delivery target last asked the server, or null if never.
        /// </summary>
        public DateTime? GetLastServerCheck(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            object result = mPersistenceHelper.ExecuteNonTransactedScalar(
                "SELECT dt.LastServerCheck FROM DeliveryTarget AS dt, Application AS a " +
                "WHERE dt.Id = a.DeliveryTargetId AND dt.Unregistered = 0 AND a.ApplicationId = @p0;", applicationId);
            return result == null ? (DateTime?) null : ((DateTime) result).ToLocalTime();
        }

        public void SetLastServerCheck(string applicationId, DateTime lastServerCheck)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            mPersistenceHelper.ExecuteNonQuery(
                "UPDATE DeliveryTarget SET LastServerCheck = @p1 " +
                "WHERE Unregistered = 0 AND Id IN (SELECT DeliveryTargetId FROM Application WHERE ApplicationId = @p0);",
                applicationId, lastServerCheck);
        }

        public ServerLoggingMode GetServerLoggingMode(string applicationId)
        {
            object mode = GetValue(applicationId, "ServerLoggingMode");
            return mode == null ? ServerLoggingMode.None : (ServerLoggingMode) Enum.Parse(typeof(ServerLoggingMode), (string) mode, true);
        }

        public void SetServerLoggingMode(string applicationId, ServerLoggingMode mode)
        {
            SetValue(applicationId, "ServerLoggingMode", mode.ToString());
        }

        /// <summary>
        /// Null until it has been decided whether this client sends metrics.
        /// </summary>
        public bool? GetIsMetricsSender(string applicationId)
        {
            return (bool?) GetValue(applicationId, "IsMetricsSender");
        }

        public void SetIsMetricsSender(string applicationId, bool? isMetricsSender)
        {
            SetValue(applicationId, "IsMetricsSender", isMetricsSender);
        }

        public bool GetIsSendingEnabled(string applicationId)
        {
            return (bool) GetValue(applicationId, "IsSendingEnabled");
        }

        public void SetIsSendingEnabled(string applicationId, bool isSendingEnabled)
        {
            SetValue(applicationId, "IsSendingEnabled", isSendingEnabled);
        }

        public bool GetSendAllFailures(string applicationId)
        {
            return (bool) GetValue(applicationId, "SendAllFailures");
        }

        public void SetSendAllFailures(string applicationId, bool sendAllFailures)
        {
            SetValue(applicationId, "SendAllFailures", sendAllFailures);
        }

        public int GetSamplePercent(string applicationId)
        {
            return (int) GetValue(applicationId, "SamplePercent");
        }

        public void SetSamplePercent(string applicationId, int samplePercent)
        {
            SetValue(applicationId, "SamplePercent", samplePercent);
        }

        private object GetValue(string applicationId, string column)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader("SELECT " + column + " FROM Application WHERE ApplicationId = @p0;", applicationId);
            if (rows.Count == 0)
                throw new ArgumentException("The application is not registered: " + applicationId, "applicationId");
            return rows[0][0];
        }

        private void SetValue(string applicationId, string column, object value)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            mPersistenceHelper.ExecuteNonQuery("UPDATE Application SET " + column + " = @p1 WHERE ApplicationId = @p0;", applicationId, value);
        }
    }
}
