/*
 * Reads and writes one application store's per-application values. The last server check lives on
 * the DeliveryTarget row that the application's row points to, and only targets with Unregistered
 * = 0 count. The logging and metrics settings are Application columns, read and written through
 * the base accessor, which throws ArgumentException for an unknown application on read. Each call
 * runs on its own connection.
 */
using System;
using Intuit.Jalrato.Esd.Client.Common.Utilities;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// The registered delivery targets of one application store, and the per-application
    /// settings that the shared downloads and metrics code read without the client API.
    /// </summary>
    public class DeliveryTargetBaseDataAccessor : ApplicationStoreDataAccessor
    {
        public DeliveryTargetBaseDataAccessor(string directory)
            : base(directory)
        {
        }

        /// <summary>
        /// When the application's own delivery target last asked the server, or null if never.
        /// </summary>
        public DateTime? GetLastServerCheck(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // Null when no registered target is joined to the application, or when its
            // LastServerCheck is NULL.
            object result = mPersistenceHelper.ExecuteNonTransactedScalar(
                "SELECT dt.LastServerCheck FROM DeliveryTarget AS dt, Application AS a " +
                "WHERE dt.Id = a.DeliveryTargetId AND dt.Unregistered = 0 AND a.ApplicationId = @p0;", applicationId);
            // The stored text is UTC, and ToLocalTime treats the parsed unspecified-kind value as
            // UTC. For example, a stored 12:00:00.000 reads as 14:00 in a UTC+2 zone.
            return result == null ? (DateTime?) null : ((DateTime) result).ToLocalTime();
        }

        public void SetLastServerCheck(string applicationId, DateTime lastServerCheck)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // The helper binds the DateTime as UTC text, so a local 14:00 in UTC+2 is stored as
            // 12:00:00.000. An unknown application or an unregistered target updates no row and
            // raises no error.
            mPersistenceHelper.ExecuteNonQuery(
                "UPDATE DeliveryTarget SET LastServerCheck = @p1 " +
                "WHERE Unregistered = 0 AND Id IN (SELECT DeliveryTargetId FROM Application WHERE ApplicationId = @p0);",
                applicationId, lastServerCheck);
        }

        public ServerLoggingMode GetServerLoggingMode(string applicationId)
        {
            object mode = GetApplicationValue(applicationId, "ServerLoggingMode");
            // NULL reads as None. Otherwise the stored name is parsed ignoring case, and a name
            // the enum lacks makes Enum.Parse throw ArgumentException.
            return mode == null ? ServerLoggingMode.None : (ServerLoggingMode) Enum.Parse(typeof(ServerLoggingMode), (string) mode, true);
        }

        public void SetServerLoggingMode(string applicationId, ServerLoggingMode mode)
        {
            // Stored by name, for example "HttpClient", which the case-insensitive parse above
            // reads back.
            SetApplicationValue(applicationId, "ServerLoggingMode", mode.ToString());
        }

        /// <summary>
        /// Null until it has been decided whether this client sends metrics.
        /// </summary>
        public bool? GetIsMetricsSender(string applicationId)
        {
            // A boxed bool and a null both unbox to bool?, so NULL keeps the undecided state.
            return (bool?) GetApplicationValue(applicationId, "IsMetricsSender");
        }

        public void SetIsMetricsSender(string applicationId, bool? isMetricsSender)
        {
            // The helper binds a null value as DBNull, writing NULL back.
            SetApplicationValue(applicationId, "IsMetricsSender", isMetricsSender);
        }

        public bool GetIsSendingEnabled(string applicationId)
        {
            return (bool) GetApplicationValue(applicationId, "IsSendingEnabled");
        }

        public void SetIsSendingEnabled(string applicationId, bool isSendingEnabled)
        {
            SetApplicationValue(applicationId, "IsSendingEnabled", isSendingEnabled);
        }

        public bool GetSendAllFailures(string applicationId)
        {
            return (bool) GetApplicationValue(applicationId, "SendAllFailures");
        }

        public void SetSendAllFailures(string applicationId, bool sendAllFailures)
        {
            SetApplicationValue(applicationId, "SendAllFailures", sendAllFailures);
        }

        public int GetSamplePercent(string applicationId)
        {
            // The cast needs the column to come back as int, which the helper does only for a
            // column declared INT; a long from INTEGER or BIGINT would throw InvalidCastException.
            return (int) GetApplicationValue(applicationId, "SamplePercent");
        }

        public void SetSamplePercent(string applicationId, int samplePercent)
        {
            SetApplicationValue(applicationId, "SamplePercent", samplePercent);
        }
    }
}
