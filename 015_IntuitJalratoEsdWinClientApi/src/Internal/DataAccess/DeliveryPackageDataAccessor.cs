#region

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Common;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using Intuit.Jalrato.Esd.Core.Portable.Xml;
using Intuit.Jalrato.Esd.Core.Specific.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Notifications;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

#endregion

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess
{
    /// <summary>
    /// Builds on DeliveryPackageBaseDataAccessor, which supplies the mPersistenceHelper and
    /// mDirectory members used throughout; one instance is bound to the data directory given at
    /// construction.
    /// </summary>
    internal class DeliveryPackageDataAccessor
        : DeliveryPackageBaseDataAccessor
    {
        /// <summary>
        /// Parses the ValidFrom and ValidTo strings stored in a notification's XML; zzz requires a
        /// UTC offset such as +02:00, and ParseExact then converts the value to local time so it
        /// can be compared with DateTime.Now.
        /// </summary>
        private const string ISO_8601_DATE_TIME_FORMAT = "yyyy-MM-ddTHH:mm:sszzz";
        /// <summary>
        /// Writes and reads the install schedule's time of day as four 24-hour digits with no
        /// separator: 7:05 PM becomes 1905, and parsing 1905 back yields a DateTime on today's date
        /// at 19:05.
        /// </summary>
        private const string TIME_OF_DAY_FORMAT = "HHmm";

        /// <summary>
        /// One logger for the class, named after the declaring type found by reflection; every
        /// catch block below reports through it.
        /// </summary>
        private static readonly ApiLogger sLogger = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Read once per process and stored in each ActivityLog row as ClientFileVersion, next to
        /// the assembly version, which is read again on every insert.
        /// </summary>
        private static readonly string sAssemblyFileVersion = AssemblyUtilities.GetFileVersion(Assembly.GetExecutingAssembly());

        /// <summary>
        /// When non-null, replaces the Windows identity's owner SID in GetCurrentUserUniqueId, so
        /// per-user read state can be exercised without changing the logged-on account; set through
        /// SetMockCurrentUserUniqueId.
        /// </summary>
        private string mMockCurrentUserUniqueId;

        #region Ctor

        /// <summary>
        /// All storage access goes through the base class built from this directory; the same
        /// directory is handed to each DeliveryTargetDataAccessor that the logging methods create.
        /// </summary>
        internal DeliveryPackageDataAccessor(string directory) : base(directory)
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Looks up the numeric key of a DeliveryPackage row from its unique id text and returns it
        /// as a string, so callers can splice it straight into other SQL, or returns null when no
        /// row has that unique id. It uses the connection the caller already opened rather than
        /// opening its own.
        /// </summary>
        private string FindDeliveryPackageRecordIdByUniqueId(DbConnection connection, string uniqueId)
        {
            DbCommand command = connection.CreateCommand();
            // The unique id is formatted as an SQL string literal by SqlFormatter and matched
            // against the UniqueId column.
            command.CommandText = "SELECT Id FROM DeliveryPackage WHERE UniqueId = " +
                                  SqlFormatter.FormatString(uniqueId) +
                                  ";";

            // A null scalar means nothing matched; any other value is turned into text with
            // ToString.
            object result = mPersistenceHelper.ExecuteScalar(command);

            return ((result == null)
                ? null
                : result.ToString()
                );
        }

        /// <summary>
        /// Finds the DeliveryTarget row whose domain, parent name, name and version all equal those
        /// of the given target, returning its key as text or null; callers build IN lists and
        /// equality tests from the result. ParentName goes through FormatNonNullableString while
        /// the other three use FormatString.
        /// </summary>
        private string FindDeliveryTargetRecordIdByDeliveryTarget(DbConnection connection, DeliveryTarget deliveryTarget)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = "SELECT Id FROM DeliveryTarget WHERE Domain = " +
                                  SqlFormatter.FormatString(deliveryTarget.Domain) +
                                  " AND ParentName = " +
                                  SqlFormatter.FormatNonNullableString(deliveryTarget.ParentName) +
                                  " AND Name = " +
                                  SqlFormatter.FormatString(deliveryTarget.Name) +
                                  " AND Version = " +
                                  SqlFormatter.FormatString(deliveryTarget.Version) +
                                  ";";

            object result = mPersistenceHelper.ExecuteScalar(command);

            return ((result == null)
                ? null
                : result.ToString());
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Records that the current Windows user has read a notification by upserting
        /// NotificationPackageUsage: an UPDATE first, and an INSERT only when the UPDATE touched no
        /// rows. User name, full name and unique id are read before the connection opens and are
        /// stored with the read time.
        /// </summary>
        internal void MarkAsRead(NotificationPackage notification)
        {
            ParamValidator.CheckIsNotNull(notification, "notification");

            string userName = GetCurrentUserName();
            string userFullName = GetCurrentUserFullName();
            string userUniqueId = GetCurrentUserUniqueId();

            // One connection serves the lookup, the UPDATE and any INSERT below.
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // The package key is resolved once; both the UPDATE and the fallback INSERT
                    // use it.
                    string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, notification.GetUniqueId());

                    DbCommand command = connection.CreateCommand();
                    // Besides WasRead = 1, which IsNotificationRead and GetNotifications test, the
                    // SET rewrites the user fields and read time, so matched rows carry the
                    // current user's details afterwards.
                    command.CommandText = "UPDATE NotificationPackageUsage SET " +
                                          "UserName = " +
                                          SqlFormatter.FormatString(userName) +
                                          ", UserFullName = " +
                                          SqlFormatter.FormatString(userFullName) +
                                          ", UserUniqueId = " +
                                          SqlFormatter.FormatString(userUniqueId) +
                                          ", LastReadDateTime = " +
                                          SqlFormatter.FormatDateTime(DateTime.Now) +
                                          ", WasRead = 1 " +
                                          "WHERE DeliveryPackageId = " +
                                          recordId;
                    
                    // For per-user notifications only the current user's usage row is touched, so
                    // each user keeps separate read state; for any other recipient type every
                    // usage row of the package is set, so one read counts for everyone.
                    if (notification.RecipientType == NotificationRecipientType.PerUser)
                    {
                        command.CommandText += " AND UserUniqueId = " + 
                            SqlFormatter.FormatString(userUniqueId) +
                            ";";
                    }
                    else
                    {
                        command.CommandText += ";";
                    }

                    // Zero rows means no usage row exists yet for this package, or for this user
                    // when the notification is per-user, so one is created below; when several
                    // rows match they are all updated and no insert happens.
                    int rowsAffected = mPersistenceHelper.ExecuteNonQuery(command);

                    if (rowsAffected == 0)
                    {
                        // The insert reuses the same command object with new text;
                        // LastReadDateTime takes a fresh DateTime.Now, which can differ slightly
                        // from the time placed in the UPDATE.
                        command.CommandText = "INSERT INTO NotificationPackageUsage " +
                                              "(" +
                                              "DeliveryPackageId, " +
                                              "UserName, " +
                                              "UserFullName, " +
                                              "UserUniqueId, " +
                                              "LastReadDateTime" +
                                              ") " +
                                              "VALUES (" +
                                              recordId +
                                              "," +
                                              SqlFormatter.FormatString(userName) +
                                              "," +
                                              SqlFormatter.FormatString(userFullName) +
                                              "," +
                                              SqlFormatter.FormatString(userUniqueId) +
                                              "," +
                                              SqlFormatter.FormatDateTime(DateTime.Now) +
                                              ");";

                        mPersistenceHelper.ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the read flag for the current user (per-user notifications) or for every usage
        /// row of the package (other types). Unlike MarkAsRead it only updates: when no usage row
        /// exists nothing is written, and IsNotificationRead already reports unread because it
        /// finds no row.
        /// </summary>
        internal void MarkAsUnread(NotificationPackage notification)
        {
            ParamValidator.CheckIsNotNull(notification, "notification");

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // Same lookup as in MarkAsRead; the key selects the usage rows to clear.
                    string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, notification.GetUniqueId());

                    DbCommand command = connection.CreateCommand();
                    // The user name and full name are refreshed while WasRead is set to 0;
                    // UserUniqueId and LastReadDateTime keep their earlier values.
                    command.CommandText = "UPDATE NotificationPackageUsage SET " +
                                          "UserName = " +
                                          SqlFormatter.FormatString(GetCurrentUserName()) +
                                          ", UserFullName = " +
                                          SqlFormatter.FormatString(GetCurrentUserFullName()) +
                                          ", WasRead = 0 " +
                                          "WHERE DeliveryPackageId = " +
                                          recordId;

                    if (notification.RecipientType == NotificationRecipientType.PerUser)
                    {
                        command.CommandText += " AND UserUniqueId = " +
                            SqlFormatter.FormatString(GetCurrentUserUniqueId()) +
                            ";";
                    }
                    else
                    {
                        command.CommandText += ";";
                    }

                    // The affected-row count is ignored because zero rows is a normal outcome
                    // here.
                    mPersistenceHelper.ExecuteNonQuery(command);
                }
            }
        }

        /// <summary>
        /// Answers whether a read usage row exists for the notification, scoped to the current
        /// user's unique id when the recipient type is PerUser; it only reads, so it opens no
        /// transaction.
        /// </summary>
        internal bool IsNotificationRead(NotificationPackage notification)
        {
            ParamValidator.CheckIsNotNull(notification, "notification");

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, notification.GetUniqueId());
                DbCommand command = connection.CreateCommand();
                // The WasRead = 1 condition means rows that exist but were marked unread do not
                // count.
                command.CommandText = "SELECT Id FROM NotificationPackageUsage WHERE DeliveryPackageId = " +
                                      recordId +
                                      " AND WasRead = 1";

                if (notification.RecipientType == NotificationRecipientType.PerUser)
                {
                    command.CommandText += " AND UserUniqueId = " +
                        SqlFormatter.FormatString(GetCurrentUserUniqueId()) +
                        ";";
                }
                else
                {
                    command.CommandText += ";";
                }

                // Any returned Id means a matching read row exists; a null scalar means none, so
                // the notification counts as unread.
                return (mPersistenceHelper.ExecuteScalar(command) != null);
            }
        }

        /// <summary>
        /// Returns enabled notification packages, optionally limited to the given delivery targets,
        /// filtered by validity window and by read state for the current user. deliveryTargets may
        /// be null (all targets) but not empty; limit is -1 for no limit or a positive count, and
        /// the scan stops as soon as that many have been collected.
        /// </summary>
        internal DeliveryPackageData[] GetNotifications(DeliveryTarget[] deliveryTargets,
            NotificationReadStatus readStatus, int limit)
        {
            // Null means all targets; an empty array is rejected rather than read as no targets.
            if (deliveryTargets != null && deliveryTargets.Length == 0)
            {
                throw new ArgumentOutOfRangeException("deliveryTargets", "DeliveryTargets array can't be empty");
            }

            // Accepts -1 or any value of 1 and above; 0 and other negatives throw. With limit 3
            // the loop below breaks right after the third notification is added.
            if ((limit != -1) && (limit < 1))
            {
                throw new ArgumentOutOfRangeException("limit");
            }

            List<DeliveryPackageData> list = new List<DeliveryPackageData>();

            // Keys of the form Domain~InternalName~DeliveryTargetId already handled, used to keep
            // only the first row per notification and target.
            List<string> uniqueNotifications = new List<string>();

            // Read once so every row in the loop compares against the same user.
            string currentUserUniqueId = GetCurrentUserUniqueId();

            // The outer join returns one row for a package without usage rows and one row per
            // usage row otherwise, so a package can appear several times. The ordering puts, per
            // target and internal name, the highest major and minor version first, which the
            // de-duplication below relies on to keep the newest version.
            string commandText = "SELECT dp.Id, dp.Xml, npu.UserUniqueId, npu.WasRead, dp.DeliveryTargetId " +
                                 " FROM DeliveryPackage AS dp LEFT OUTER JOIN NotificationPackageUsage AS npu " +
                                  "   ON dp.Id = npu.DeliveryPackageId " +
                                 " WHERE dp.DeliveryPackageType = " + SqlFormatter.FormatString(DeliveryPackageType.NotificationPackage) +
                                 "   AND dp.Enabled = " + SqlFormatter.FormatBoolean(true) +
                                         GetDeliveryTargetANDCriteria(deliveryTargets) +
                                 " ORDER BY dp.DeliveryTargetId, dp.InternalName, dp.MajorVersion DESC, dp.MinorVersion DESC";

            // Positions in the SELECT list above; IsNotificationReadByUser uses the same positions
            // 2 and 3 for user id and read flag.
            int idIndex = 0;
            int xmlIndex = 1;
            int userUniqueIdIndex = 2;
            int wasReadIndex = 3;
            int deliveryTargetIdIndex = 4;

            // All rows are read into memory before processing, which lets the per-user branch look
            // ahead at rows[i + 1].
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            for (int i = 0; i < rows.Count; i++)
            {
                // A failure on one row, such as bad XML, an unknown recipient type or an
                // unparsable date, is logged and the loop moves to the next row, so one bad
                // package does not hide the others.
                try
                {
                    // Id and DeliveryTargetId are unboxed as long, so the reader must return them
                    // as 64-bit integers or the row fails into the catch.
                    long recordId = (long)rows[i][idIndex];
                    long deliveryTargetRecordId = (long)rows[i][deliveryTargetIdIndex];

                    // The package's data comes from its stored XML; domain, internal name,
                    // validity dates and recipient type are all read from it rather than from
                    // table columns.
                    DeliveryPackageData data = (DeliveryPackageData)XmlSerializer.FromXml(new DeliveryPackageData(), (string)rows[i][xmlIndex]);

                    // Check to see if the record is for another delivery target version that was already processed
                    string potentialDpUniqueId = data.Domain + '~' + data.InternalName + '~' + deliveryTargetRecordId;
                    // A repeated key means either an older version of a notification already taken
                    // for this target, or another joined usage row of a package already handled;
                    // both are skipped. Because the key is added before the validity checks, when
                    // the newest version falls outside its window its older versions for that
                    // target are still skipped.
                    if (uniqueNotifications.Contains(potentialDpUniqueId))
                    {
                        continue;
                    }
                    else
                    {
                        uniqueNotifications.Add(potentialDpUniqueId);
                    }

                    // A missing ValidFromDateTime gives null and means no start bound; a present
                    // value must match ISO_8601_DATE_TIME_FORMAT or ParseExact throws and the row
                    // is logged and skipped.
                    DateTime? validFrom = ConvertToDateTime(data.ValidFromDateTime);
                    if (validFrom.HasValue)
                    {
                        // A negative comparison means now is earlier than the start, so the
                        // notification is not shown yet.
                        if (DateTime.Compare(DateTime.Now, validFrom.Value) < 0)
                        {
                            continue;
                        }
                    }

                    DateTime? validTo = ConvertToDateTime(data.ValidToDateTime);
                    if (validTo.HasValue)
                    {
                        // A positive comparison means now is past the end, so the expired
                        // notification is left out; a time exactly equal to either bound is still
                        // included.
                        if (DateTime.Compare(DateTime.Now, validTo.Value) > 0)
                        {
                            continue;
                        }
                    }

                    // Parsed case-insensitively from the XML text; an unknown value throws and the
                    // row is skipped through the catch block.
                    NotificationRecipientType recipientType = (NotificationRecipientType)
                        Enum.Parse(typeof(NotificationRecipientType), data.Notification.RecipientType, true);

                    // Per-user notifications decide read state from the current user's own row,
                    // while other types use the one shared state.
                    if (recipientType == NotificationRecipientType.PerUser)
                    {
                        // Per-user read state needs every usage row of this package, one for each
                        // user who has one, so they are gathered before deciding.
                        List<object[]> rowsPerPackage = new List<object[]>();

                        rowsPerPackage.Add(rows[i]);

                        // Advances the outer index i past following rows that carry the same
                        // dp.Id, so the outer loop resumes at the next package; only consecutive
                        // rows are taken. Example: rows for package 7 with users A and B, then
                        // package 9, give two rows here and leave i on B's row, so the outer i++
                        // lands on package 9.
                        for (; i < rows.Count - 1 && (long)rows[i + 1][idIndex] == recordId; i++)
                        {
                            rowsPerPackage.Add(rows[i + 1]);
                        }

                        // Read keeps only packages the current user has marked read, Unread keeps
                        // the rest.
                        if (readStatus == NotificationReadStatus.Read)
                        {
                            if (IsNotificationReadByUser(rowsPerPackage, currentUserUniqueId))
                            {
                                list.Add(data);
                            }
                        }
                        else if (readStatus == NotificationReadStatus.Unread)
                        {
                            if (!IsNotificationReadByUser(rowsPerPackage, currentUserUniqueId))
                            {
                                list.Add(data);
                            }
                        }
                        else
                        {
                            // Any other read status keeps the notification whatever its state.
                            list.Add(data);
                        }
                    }
                    else
                    {
                        // For other recipient types only this first row's WasRead is consulted;
                        // the package's remaining usage rows are dropped later by the
                        // de-duplication key, and MarkAsRead and MarkAsUnread set all of them
                        // together.
                        if (readStatus == NotificationReadStatus.Read)
                        {
                            // A null WasRead comes from the outer join when the package has no
                            // usage row, and counts as not read.
                            if (rows[i][wasReadIndex] != null && (bool)rows[i][wasReadIndex])
                            {
                                list.Add(data);
                            }
                        }
                        else if (readStatus == NotificationReadStatus.Unread)
                        {
                            // Null or false both mean unread, mirroring the Read test above.
                            if (rows[i][wasReadIndex] == null || (!(bool)rows[i][wasReadIndex]))
                            {
                                list.Add(data);
                            }
                        }
                        else
                        {
                            list.Add(data);
                        }
                    }
                }
                catch (Exception e)
                {
                    sLogger.Error("Failed to get delivery package.", e);
                }

                // Checked after every row, including skipped or failed ones, so the limit counts
                // collected notifications only; with -1 the loop runs through all rows.
                if ((limit != -1) && list.Count == limit)
                {
                    break;
                }
            }

            // The array holds the kept notifications in query order.
            return list.ToArray();
        }

        /// <summary>
        /// Convenience overload with no target filter.
        /// </summary>
        internal DeliveryPackageData[] GetNotifications(NotificationReadStatus readStatus, int limit)
        {
            return GetNotifications(null, readStatus, limit);
        }

        /// <summary>
        /// Returns the visible update packages of every target by forwarding to GetUpdates with no
        /// filter; that query covers both update package types.
        /// </summary>
        internal DeliveryPackageData[] GetMicrosoftPatchSetUpdates()
        {
            return GetUpdates(null);
        }

        /// <summary>
        /// Returns enabled update packages of the two update package types, for all targets or only
        /// the given ones, excluding hidden ones and ones outside their validity window.
        /// deliveryTargets may be null but not empty. Unlike GetNotifications it takes the validity
        /// dates from table columns rather than the XML, and it parses the XML only for rows that
        /// pass every check.
        /// </summary>
        internal DeliveryPackageData[] GetUpdates(DeliveryTarget[] deliveryTargets)
        {
            if (deliveryTargets != null && deliveryTargets.Length == 0)
            {
                throw new ArgumentOutOfRangeException("deliveryTargets", "DeliveryTargets array can't be empty");
            }

            List<DeliveryPackageData> packageDatas = new List<DeliveryPackageData>();

            // Keys already seen, filled by the check further down.
            List<string> uniqueDPs = new List<string>();

            // The outer join lets packages with no usage row through, since upu.Hidden is then
            // NULL; a row with Hidden true, as written by HideUpdate, is excluded. The ordering
            // matches GetNotifications: per target and internal name, highest version first.
            string commandText = "SELECT dp.Id, dp.Domain, dp.InternalName, dp.MajorVersion, dp.MinorVersion, " +
                "   dp.ValidFromDateTime, dp.ValidToDateTime, dp.Xml, dp.DeliveryTargetId " +
                " FROM DeliveryPackage dp LEFT OUTER JOIN UpdatePackageUsage upu " +
                "   ON dp.Id = upu.DeliveryPackageId " +
                " WHERE (" +
                "           DeliveryPackageType = " + SqlFormatter.FormatString(DeliveryPackageType.MicrosoftPatchSetUpdatePackage) +
                "      OR " +
                "           DeliveryPackageType = " + SqlFormatter.FormatString(DeliveryPackageType.MicrosoftInstallerSetUpdatePackage) +
                "        )" +
                "   AND (upu.Hidden IS NULL OR upu.HIDDEN = " + SqlFormatter.FormatBoolean(false) + ")" +
                "   AND dp.Enabled = " + SqlFormatter.FormatBoolean(true) +
                         GetDeliveryTargetANDCriteria(deliveryTargets) +
                " ORDER BY dp.DeliveryTargetId, dp.InternalName, dp.MajorVersion DESC, dp.MinorVersion DESC";

            // Positions used to read each row; the dates sit at 5 and 6 and the XML at 7 in the
            // SELECT list above.
            int idIndex = 0;
            int internalNameIndex = 1;
            int deliveryTargetIdIndex = 2;
            int validFromDateTimeIndex = 5;
            int validToDateTimeIndex = 6;
            int xmlIndex = 7;
            int rowIdIndex = 8;

            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            for (int i = 0; i < rows.Count; i++)
            {
                try
                {
                    // Values at positions 1 and 2 are cast to string and used only to build the
                    // de-duplication key.
                    string internalName = (string)rows[i][internalNameIndex];
                    string deliveryTargetId = (string)rows[i][deliveryTargetIdIndex];

                    // Stored dates are converted with ToLocalTime before comparison with
                    // DateTime.Now; a NULL column leaves that bound open.
                    DateTime? validFrom = null;
                    if (rows[i][validFromDateTimeIndex] != null)
                    {
                        validFrom = ((DateTime)rows[i][validFromDateTimeIndex]).ToLocalTime();
                    }

                    DateTime? validTo = null;
                    if (rows[i][validToDateTimeIndex] != null)
                    {
                        validTo = ((DateTime)rows[i][validToDateTimeIndex]).ToLocalTime();
                    }

                    string data = (string)rows[i][xmlIndex];

                    // Unboxed as long, then turned into text as part of the key.
                    long rowId = (long)rows[i][rowIdIndex];

                    // Unique the list of delivery packages
                    string dpFullUniqueId = internalName + '~' + deliveryTargetId + '~' + rowId;
                    // The key joins the values at positions 1, 2 and 8 of the row with '~'; a row
                    // whose key was already seen is skipped, so with the version ordering only the
                    // first row per key is kept.
                    if (uniqueDPs.Contains(dpFullUniqueId))
                    {
                        continue;
                    }
                    else
                    {
                        uniqueDPs.Add(dpFullUniqueId);
                    }

                    // Valid from date
                    if (validFrom != null)
                    {
                        // Skips packages whose window has not started; as in GetNotifications the
                        // key is recorded before this check.
                        if (DateTime.Compare(DateTime.Now, validFrom.Value) < 0)
                        {
                            continue;
                        }
                    }

                    // Valid to date
                    if (validTo != null)
                    {
                        // Skips expired packages; a time equal to either bound still passes.
                        if (DateTime.Compare(DateTime.Now, validTo.Value) > 0)
                        {
                            continue;
                        }
                    }

                    // Only now is the XML parsed; a parse failure is logged by the catch and the
                    // package is left out without stopping the loop.
                    packageDatas.Add((DeliveryPackageData)XmlSerializer.FromXml(new DeliveryPackageData(), data));
                }
                catch (Exception e)
                {
                    sLogger.Error("Failed to get delivery package.", e);
                }
            }

            return packageDatas.ToArray();
        }

        /// <summary>
        /// Turns a target array into an extra condition on dp.DeliveryTargetId for package queries;
        /// null yields an empty string, meaning no filter. Each target is resolved on a connection
        /// opened just for these lookups. Example: two targets with keys 3 and 8 give ' AND
        /// dp.DeliveryTargetId IN (3,8)'.
        /// </summary>
        private string GetDeliveryTargetANDCriteria(DeliveryTarget[] deliveryTargets)
        {
            if (deliveryTargets == null)
            {
                return "";
            }

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                List<string> ids = new List<string>();

                // One Find lookup per target on the same connection; the ids follow the array's
                // order.
                foreach (DeliveryTarget deliveryTarget in deliveryTargets)
                {
                    ids.Add(FindDeliveryTargetRecordIdByDeliveryTarget(connection, deliveryTarget));
                }

                // The text starts with ' AND', so callers splice it after an existing WHERE
                // condition; a target with no matching row contributes null, which String.Join
                // writes as an empty entry.
                return " AND dp.DeliveryTargetId IN (" + String.Join(",", ids.ToArray()) +")";
            }
        }

        /// <summary>
        /// Target filter for activity queries that do not join DeliveryPackage, namely check for
        /// updates and system: targets are mapped to record keys, those to ApplicationId values
        /// from the Application table, and the query gets ' AND al.ApplicationId IN (...)'. With
        /// null targets the command text comes back unchanged.
        /// </summary>
        private string GetDeliveryTargetANDCriteriaForNonPackageSpecificQuery(DeliveryTarget[] deliveryTargets, string commandText)
        {
            if (deliveryTargets == null)
            {
                return commandText;
            }

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                List<string> ids = new List<string>();

                foreach (DeliveryTarget deliveryTarget in deliveryTargets)
                {
                    ids.Add(FindDeliveryTargetRecordIdByDeliveryTarget(connection, deliveryTarget));
                }

                DbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT ApplicationId FROM Application WHERE DeliveryTargetId IN (" + String.Join(",", ids.ToArray()) + ");";

                List<object[]> rows = mPersistenceHelper.ExecuteReader(command);

                string[] applicationIds = new string[rows.Count];
                for (int i = 0; i < rows.Count; i++)
                {
                    // Position 0 holds ApplicationId, which is text, so each value is formatted as
                    // an SQL string literal before joining, unlike the numeric target keys.
                    applicationIds[i] = SqlFormatter.FormatString((string)rows[i][0]);
                }

                return commandText + " AND al.ApplicationId IN (" + String.Join(",", applicationIds) + ")";
            }
        }

        /// <summary>
        /// Records an install attempt as an ActivityLog row of type Install plus an
        /// InstallActivityLog row holding restart type, acknowledgement and fallback data. Any
        /// failure, including a null installer, is caught and written to the log instead of
        /// reaching the caller, so logging cannot break the install flow.
        /// </summary>
        internal void LogInstallActivity(
            Content.Installer installer,
            DateTime startDateTime,
            DateTime endDateTime,
            int? resultCode,
            Exception error,
            string errorMessage,
            string errorDetails,
            RestartType requiredRestartType,
            bool acknowledgedByUser,
            bool userSolicited,
            bool fallbackMode,
            int? fallbackTrigger,
            bool? isMetricsSender)
        {
            try
            {
                ParamValidator.CheckIsNotNull(installer, "installer");

                // Every settings lookup below is keyed by the installer's application id.
                string applicationId = installer.ApplicationId;

                // Supplies SharedDownloadsFeatureEnabled for the application; the other settings
                // come from the target accessor below.
                ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(applicationId);

                // Created per call for the same data directory; it reads the application's update
                // settings.
                DeliveryTargetDataAccessor deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(mDirectory);

                AutomaticUpdateSetting? automaticUpdateSetting = null;
                // The setting is read only when one has been stored; otherwise it stays null and
                // the AutomaticUpdateSetting column is formatted from null.
                if (deliveryTargetDataAccessor.IsAutomaticUpdateSettingSet(applicationId))
                {
                    automaticUpdateSetting = deliveryTargetDataAccessor.GetAutomaticUpdateSetting(applicationId);
                }

                // Both shared-downloads flags are captured at logging time, so later changes do
                // not alter stored activities.
                bool sharedDownloadsClient = deliveryTargetDataAccessor.GetSharedDownloadsClient(applicationId);
                bool sharedDownloadsServer = deliveryTargetDataAccessor.GetSharedDownloadsServer(applicationId);
                bool sharedDownloadsFeatureEnabled = applicationDescriptor.SharedDownloadsFeatureEnabled;

                string installScheduleDayOfWeek = null;
                string installScheduleTimeOfDay = null;
                if (automaticUpdateSetting != null)
                {
                    // An install schedule is recorded only for automatic install; for any other
                    // setting both schedule columns stay null.
                    if (automaticUpdateSetting == AutomaticUpdateSetting.AutoInstall)
                    {
                        InstallSchedule installSchedule = deliveryTargetDataAccessor.GetAutomaticUpdateSchedule(applicationId);

                        if (installSchedule != null)
                        {
                            // Stored as text and read back with Enum.Parse by the activity
                            // readers; the time of day uses HHmm with en-US, so 6:30 AM is always
                            // 0630.
                            installScheduleDayOfWeek = installSchedule.DaysOfWeek.ToString();
                            installScheduleTimeOfDay =
                                installSchedule.TimeOfDay.ToString(TIME_OF_DAY_FORMAT, new CultureInfo("en-US"));
                        }
                    }
                }

                // The settings lookups above run before this connection opens; the inserts below
                // share it so that @@IDENTITY reports the row just inserted on it.
                using (DbConnection connection = mPersistenceHelper.OpenConnection())
                {
                    using (DbTransaction transaction = connection.BeginTransaction())
                    {
                        DbCommand command = connection.CreateCommand();

                        // Columns and values are listed in the same order, so adding a column
                        // means adding it in both places. MetricsStatus starts as NotSent, which
                        // GetUnsentActivities selects and MarkActivityAsSent or
                        // MarkActivityAsIgnored later changes.
                        command.CommandText = "INSERT INTO ActivityLog " +
                            "(DateTime, ActivityType, StartDateTime, EndDateTime, ResultCode, ErrorMessage, ErrorDetails, SerializedError, ClientAssemblyVersion, ClientFileVersion, AutomaticUpdateSetting, InstallScheduleDaysOfWeek, InstallScheduleTimeOfDay, OSVersion, OSServicePack, UserSolicited, MetricsStatus, ApplicationId, DeliveryTargetParentName, DeliveryTargetName, DeliveryTargetDomain, DeliveryTargetVersion, SharedDownloadsClient, SharedDownloadsServer, SharedDownloadsFeatureEnabled, IsMetricsSender) " +
                            "VALUES ("
                            + SqlFormatter.FormatDateTime(DateTime.Now) + ","
                            + SqlFormatter.FormatString(ActivityType.Install.ToString()) + ","
                            + SqlFormatter.FormatDateTime(startDateTime) + ","
                            + SqlFormatter.FormatDateTime(endDateTime) + ","
                            + SqlFormatter.FormatNullableInt(resultCode) + ","
                            + SqlFormatter.FormatString(errorMessage) + ","
                            + SqlFormatter.FormatString(errorDetails) + ","
                            + SqlFormatter.FormatString(((error == null)
                                ? null
                                : GetSerializedError(error))) + ","
                            + SqlFormatter.FormatString(Assembly.GetExecutingAssembly().GetName().Version.ToString()) + ","
                            + SqlFormatter.FormatString(sAssemblyFileVersion) + ","
                            + SqlFormatter.FormatString(((automaticUpdateSetting == null)
                                ? null
                                : automaticUpdateSetting.ToString())) + ","
                            + SqlFormatter.FormatString(installScheduleDayOfWeek) + ","
                            + SqlFormatter.FormatString(installScheduleTimeOfDay) + ","
                            + SqlFormatter.FormatString(Environment.OSVersion.Version.ToString()) + ","
                            + SqlFormatter.FormatString(Environment.OSVersion.ServicePack) + ","
                            + SqlFormatter.FormatBoolean(userSolicited) + ","
                            + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString()) + ","
                            + SqlFormatter.FormatString(applicationId) + ","
                            + SqlFormatter.FormatString(installer.DeliveryTarget.ParentName) + ","
                            + SqlFormatter.FormatString(installer.DeliveryTarget.Name) + ","
                            + SqlFormatter.FormatString(installer.DeliveryTarget.Domain) + ","
                            + SqlFormatter.FormatString(installer.DeliveryTarget.Version) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsClient) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsServer) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsFeatureEnabled) + ","
                            + SqlFormatter.FormatNullableBoolean(isMetricsSender) + 
                            ");";

                        // The ActivityLog row must exist before @@IDENTITY is read.
                        mPersistenceHelper.ExecuteNonQuery(command);

                        // Fetches the identity of the ActivityLog row just inserted; it becomes
                        // ActivityLogId in the detail row and ties the two rows together.
                        command.CommandText = "SELECT @@IDENTITY;";
                        object result = mPersistenceHelper.ExecuteScalar(command);

                        // Package key for DeliveryPackageId, looked up on the same connection
                        // after the first insert.
                        string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, installer.GetUniqueId());

                        // The detail row references both keys; GetInstallActivities joins back
                        // through ActivityLogId and DeliveryPackageId.
                        command.CommandText = "INSERT INTO InstallActivityLog " +
                            "(ActivityLogId, DeliveryPackageId, RequiredRestartType, AcknowledgedByUser, FallbackMode, FallbackTrigger) " +
                            "VALUES ("
                            + result.ToString() + ","
                            + recordId + ","
                            + SqlFormatter.FormatString(requiredRestartType.ToString()) + ","
                            + SqlFormatter.FormatBoolean(acknowledgedByUser) + ","
                            + SqlFormatter.FormatBoolean(fallbackMode) + ","
                            + SqlFormatter.FormatNullableInt(fallbackTrigger) +
                            ");";

                        mPersistenceHelper.ExecuteNonQuery(command);
                    }
                }
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to log install updates activity", e);
            }
        }

        /// <summary>
        /// Same two-step pattern as LogInstallActivity for a download: an ActivityLog row of type
        /// Download, then a DownloadActivityLog row with bytes transferred and the failed file
        /// fields. The end time is nullable here and is written through FormatNullableDateTime.
        /// Failures are logged, never thrown.
        /// </summary>
        internal void LogDownloadActivity(
            DeliveryPackage deliveryPackage,
            DateTime startDateTime,
            DateTime? endDateTime,
            int? resultCode,
            Exception error,
            string errorMessage,
            string errorDetails,
            long bytesTransferred,
            string failedFileUrl,
            string failedFileLocalname,
            bool userSolicited,
            bool? isMetricsSender)
        {
            try
            {
                ParamValidator.CheckIsNotNull(deliveryPackage, "deliveryPackage");

                string applicationId = deliveryPackage.ApplicationId;

                // Descriptor for the package's application id; it provides the shared-downloads
                // feature flag.
                ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(applicationId);

                DeliveryTargetDataAccessor deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(mDirectory);

                AutomaticUpdateSetting? automaticUpdateSetting = null;
                if (deliveryTargetDataAccessor.IsAutomaticUpdateSettingSet(applicationId))
                {
                    automaticUpdateSetting = deliveryTargetDataAccessor.GetAutomaticUpdateSetting(applicationId);
                }

                bool sharedDownloadsClient = deliveryTargetDataAccessor.GetSharedDownloadsClient(applicationId);
                bool sharedDownloadsServer = deliveryTargetDataAccessor.GetSharedDownloadsServer(applicationId);
                bool sharedDownloadsFeatureEnabled = applicationDescriptor.SharedDownloadsFeatureEnabled;

                string installScheduleDayOfWeek = null;
                string installScheduleTimeOfDay = null;
                if (automaticUpdateSetting != null)
                {
                    if (automaticUpdateSetting == AutomaticUpdateSetting.AutoInstall)
                    {
                        InstallSchedule installSchedule = deliveryTargetDataAccessor.GetAutomaticUpdateSchedule(applicationId);

                        if (installSchedule != null)
                        {
                            installScheduleDayOfWeek = installSchedule.DaysOfWeek.ToString();
                            installScheduleTimeOfDay =
                                installSchedule.TimeOfDay.ToString(TIME_OF_DAY_FORMAT, new CultureInfo("en-US"));
                        }
                    }
                }

                using (DbConnection connection = mPersistenceHelper.OpenConnection())
                {
                    using (DbTransaction transaction = connection.BeginTransaction())
                    {
                        DbCommand command = connection.CreateCommand();

                        command.CommandText = "INSERT INTO ActivityLog " +
                            "(DateTime, ActivityType, StartDateTime, EndDateTime, ResultCode, ErrorMessage, ErrorDetails, SerializedError, ClientAssemblyVersion, ClientFileVersion, AutomaticUpdateSetting, InstallScheduleDaysOfWeek, InstallScheduleTimeOfDay, OSVersion, OSServicePack, UserSolicited, MetricsStatus, ApplicationId, DeliveryTargetParentName, DeliveryTargetName, DeliveryTargetDomain, DeliveryTargetVersion, SharedDownloadsClient, SharedDownloadsServer, SharedDownloadsFeatureEnabled, IsMetricsSender) " +
                            "VALUES ("
                            + SqlFormatter.FormatDateTime(DateTime.Now) + ","
                            + SqlFormatter.FormatString(ActivityType.Download.ToString()) + ","
                            + SqlFormatter.FormatDateTime(startDateTime) + ","
                            + SqlFormatter.FormatNullableDateTime(endDateTime) + ","
                            + SqlFormatter.FormatNullableInt(resultCode) + ","
                            + SqlFormatter.FormatString(errorMessage) + ","
                            + SqlFormatter.FormatString(errorDetails) + ","
                            + SqlFormatter.FormatString(((error == null)
                                ? null
                                : GetSerializedError(error))) + ","
                            + SqlFormatter.FormatString(Assembly.GetExecutingAssembly().GetName().Version.ToString()) + ","
                            + SqlFormatter.FormatString(sAssemblyFileVersion) + ","
                            + SqlFormatter.FormatString(((automaticUpdateSetting == null)
                                ? null
                                : automaticUpdateSetting.ToString())) + ","
                            + SqlFormatter.FormatString(installScheduleDayOfWeek) + ","
                            + SqlFormatter.FormatString(installScheduleTimeOfDay) + ","
                            + SqlFormatter.FormatString(Environment.OSVersion.Version.ToString()) + ","
                            + SqlFormatter.FormatString(Environment.OSVersion.ServicePack) + ","
                            + SqlFormatter.FormatBoolean(userSolicited) + ","
                            + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString()) + ","
                            + SqlFormatter.FormatString(applicationId) + ","
                            + SqlFormatter.FormatString(deliveryPackage.DeliveryTarget.ParentName) + ","
                            + SqlFormatter.FormatString(deliveryPackage.DeliveryTarget.Name) + ","
                            + SqlFormatter.FormatString(deliveryPackage.DeliveryTarget.Domain) + ","
                            + SqlFormatter.FormatString(deliveryPackage.DeliveryTarget.Version) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsClient) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsServer) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsFeatureEnabled) + ","
                            + SqlFormatter.FormatNullableBoolean(isMetricsSender) + 
                            ");";

                        mPersistenceHelper.ExecuteNonQuery(command);

                        // Identity of the ActivityLog row just inserted; it is concatenated
                        // directly as the first value of the detail row.
                        command.CommandText = "SELECT @@IDENTITY;";
                        object result = mPersistenceHelper.ExecuteScalar(command);

                        // Package key for DeliveryPackageId, looked up on the same connection
                        // after the first insert.
                        string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, deliveryPackage.GetUniqueId());

                        // bytesTransferred is a long appended as plain digits; the two file fields
                        // are formatted as strings and may be null.
                        command.CommandText = "INSERT INTO DownloadActivityLog " +
                            "(ActivityLogId, DeliveryPackageId, BytesTransferred, FailedFileUrl, FailedFileLocalname) " +
                            "VALUES ("
                            + result + ","
                            + recordId + ","
                            + bytesTransferred + ","
                            + SqlFormatter.FormatString(failedFileUrl) + ","
                            + SqlFormatter.FormatString(failedFileLocalname) +
                            ");";

                        mPersistenceHelper.ExecuteNonQuery(command);
                    }
                }
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to log download updates activity", e);
            }
        }

        /// <summary>
        /// Logs a registration as an ActivityLog row of type Registration plus a
        /// RegistrationActivityLog row describing the machine. ResultCode is fixed at 0, the three
        /// error columns are null and UserSolicited is true; target parent name, name, domain and
        /// version come from the ApplicationDescriptor rather than a package. Failures are logged,
        /// never thrown.
        /// </summary>
        internal void LogRegistrationActivity(
            string applicationId,
            DateTime startDateTime,
            DateTime? endDateTime,
            bool? isMetricsSender)
        {
            try
            {
                // Registration has no package, so the application id drives every lookup and
                // nothing is checked with ParamValidator here.
                ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(applicationId);

                DeliveryTargetDataAccessor deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(mDirectory);

                AutomaticUpdateSetting? automaticUpdateSetting = null;
                if (deliveryTargetDataAccessor.IsAutomaticUpdateSettingSet(applicationId))
                {
                    automaticUpdateSetting = deliveryTargetDataAccessor.GetAutomaticUpdateSetting(applicationId);
                }

                bool sharedDownloadsClient = deliveryTargetDataAccessor.GetSharedDownloadsClient(applicationId);
                bool sharedDownloadsServer = deliveryTargetDataAccessor.GetSharedDownloadsServer(applicationId);
                bool sharedDownloadsFeatureEnabled = applicationDescriptor.SharedDownloadsFeatureEnabled;

                string installScheduleDayOfWeek = null;
                string installScheduleTimeOfDay = null;

                if (automaticUpdateSetting != null)
                {
                    if (automaticUpdateSetting == AutomaticUpdateSetting.AutoInstall)
                    {
                        InstallSchedule installSchedule = deliveryTargetDataAccessor.GetAutomaticUpdateSchedule(applicationId);

                        if (installSchedule != null)
                        {
                            installScheduleDayOfWeek = installSchedule.DaysOfWeek.ToString();
                            installScheduleTimeOfDay =
                                installSchedule.TimeOfDay.ToString(TIME_OF_DAY_FORMAT, new CultureInfo("en-US"));
                        }
                    }
                }

                using (DbConnection connection = mPersistenceHelper.OpenConnection())
                {
                    using (DbTransaction transaction = connection.BeginTransaction())
                    {
                        DbCommand command = connection.CreateCommand();

                        command.CommandText = "INSERT INTO ActivityLog " +
                            "(DateTime, ActivityType, StartDateTime, EndDateTime, ResultCode, ErrorMessage, ErrorDetails, SerializedError, ClientAssemblyVersion, ClientFileVersion, AutomaticUpdateSetting, InstallScheduleDaysOfWeek, InstallScheduleTimeOfDay, OSVersion, OSServicePack, UserSolicited, MetricsStatus, ApplicationId, DeliveryTargetParentName, DeliveryTargetName, DeliveryTargetDomain, DeliveryTargetVersion, SharedDownloadsClient, SharedDownloadsServer, SharedDownloadsFeatureEnabled, IsMetricsSender) " +
                            "VALUES ("
                            + SqlFormatter.FormatDateTime(DateTime.Now) + ","
                            + SqlFormatter.FormatString(ActivityType.Registration.ToString()) + ","
                            + SqlFormatter.FormatDateTime(startDateTime) + ","
                            + SqlFormatter.FormatNullableDateTime(endDateTime) + ","
                            + SqlFormatter.FormatNullableInt(0) + ","
                            + SqlFormatter.FormatString(null) + ","
                            + SqlFormatter.FormatString(null) + ","
                            + SqlFormatter.FormatString(null) + ","
                            + SqlFormatter.FormatString(Assembly.GetExecutingAssembly().GetName().Version.ToString()) + ","
                            + SqlFormatter.FormatString(sAssemblyFileVersion) + ","
                            + SqlFormatter.FormatString((automaticUpdateSetting == null) ? null : automaticUpdateSetting.ToString()) + ","
                            + SqlFormatter.FormatString(installScheduleDayOfWeek) + ","
                            + SqlFormatter.FormatString(installScheduleTimeOfDay) + ","
                            + SqlFormatter.FormatString(Environment.OSVersion.Version.ToString()) + ","
                            + SqlFormatter.FormatString(Environment.OSVersion.ServicePack) + ","
                            + SqlFormatter.FormatBoolean(true) + ","
                            + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString()) + ","
                            + SqlFormatter.FormatString(applicationId) + ","
                            + SqlFormatter.FormatString(applicationDescriptor.ParentName) + ","
                            + SqlFormatter.FormatString(applicationDescriptor.Name) + ","
                            + SqlFormatter.FormatString(applicationDescriptor.Domain) + ","
                            + SqlFormatter.FormatString(applicationDescriptor.Version) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsClient) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsServer) + ","
                            + SqlFormatter.FormatBoolean(sharedDownloadsFeatureEnabled) + ","
                            + SqlFormatter.FormatNullableBoolean(isMetricsSender) + 
                            ");";

                        // Inserts the base row before reading its identity.
                        mPersistenceHelper.ExecuteNonQuery(command);

                        command.CommandText = "SELECT @@IDENTITY;";
                        object result = mPersistenceHelper.ExecuteScalar(command);

                        // Machine data comes from OSUtilities and Environment at logging time;
                        // numeric values are appended as plain numbers and the experience index
                        // goes through FormatNullableFloat, so it can be null.
                        command.CommandText = "INSERT INTO RegistrationActivityLog " +
                            "(ActivityLogId, " +
                            " OSEdition, OSArchitecture, Locale, ProcessorType, ProcessorCount, " +
                            " PhysicalRamInMB, DiskSpaceInGB, NetworkSpeedInBytesPerSecond, ScreenResolution, " +
                            " WindowsExperienceIndex) " +
                            "VALUES (" + result.ToString() + "," +
                            SqlFormatter.FormatString(OSUtilities.OSEdition) + "," +
                            SqlFormatter.FormatString(OSUtilities.OSArchitecture) + "," +
                            SqlFormatter.FormatString(OSUtilities.Locale) + "," +
                            SqlFormatter.FormatString(OSUtilities.ProcessorType) + "," +
                            Environment.ProcessorCount + "," +
                            OSUtilities.PhysicalRamInMB + "," +
                            OSUtilities.DiskSpaceInGB + "," +
                            OSUtilities.NetworkSpeedInBytesPerSecond + "," +
                            SqlFormatter.FormatString(OSUtilities.ScreenResolution) + "," +
                            SqlFormatter.FormatNullableFloat(OSUtilities.WindowsExperienceIndex) +
                            ");";

                        mPersistenceHelper.ExecuteNonQuery(command);
                    }
                }
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to log registration activity", e);
            }
        }

        /// <summary>
        /// Logs a check for updates as a single ActivityLog row with no detail table, so no
        /// identity read is needed and the helper's string overload runs the insert. Its column
        /// list leaves out DeliveryTargetParentName, which the package-based logs fill;
        /// GetUnsentActivities selects these rows with DeliveryTargetParentName IS NULL. Failures
        /// are logged, never thrown.
        /// </summary>
        internal void LogCheckForUpdatesActivity(
            string applicationId,
            DateTime startDateTime,
            DateTime endDateTime,
            int? resultCode,
            Exception error,
            string errorMessage,
            string errorDetails,
            bool userSolicited,
            bool? isMetricsSender)
        {
            try
            {
                ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(applicationId);

                DeliveryTargetDataAccessor deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(mDirectory);

                AutomaticUpdateSetting? automaticUpdateSetting = null;
                if (deliveryTargetDataAccessor.IsAutomaticUpdateSettingSet(applicationId))
                {
                    automaticUpdateSetting = deliveryTargetDataAccessor.GetAutomaticUpdateSetting(applicationId);
                }

                bool sharedDownloadsClient = deliveryTargetDataAccessor.GetSharedDownloadsClient(applicationId);
                bool sharedDownloadsServer = deliveryTargetDataAccessor.GetSharedDownloadsServer(applicationId);
                bool sharedDownloadsFeatureEnabled = applicationDescriptor.SharedDownloadsFeatureEnabled;

                string installScheduleDayOfWeek = null;
                string installScheduleTimeOfDay = null;
                if (automaticUpdateSetting != null)
                {
                    if (automaticUpdateSetting == AutomaticUpdateSetting.AutoInstall)
                    {
                        InstallSchedule installSchedule = deliveryTargetDataAccessor.GetAutomaticUpdateSchedule(applicationId);

                        if (installSchedule != null)
                        {
                            installScheduleDayOfWeek = installSchedule.DaysOfWeek.ToString();
                            installScheduleTimeOfDay =
                                installSchedule.TimeOfDay.ToString(TIME_OF_DAY_FORMAT, new CultureInfo("en-US"));
                        }
                    }
                }

                // Target name, domain and version come from the ApplicationDescriptor rather than
                // from a package.
                string commandText = "INSERT INTO ActivityLog " +
                    "(DateTime, ActivityType, StartDateTime, EndDateTime, ResultCode, ErrorMessage, ErrorDetails, SerializedError, ClientAssemblyVersion, ClientFileVersion, AutomaticUpdateSetting, InstallScheduleDaysOfWeek, InstallScheduleTimeOfDay, OSVersion, OSServicePack, UserSolicited, MetricsStatus, ApplicationId, DeliveryTargetName, DeliveryTargetDomain, DeliveryTargetVersion, SharedDownloadsClient, SharedDownloadsServer, SharedDownloadsFeatureEnabled, IsMetricsSender) " +
                    "VALUES ("
                    + SqlFormatter.FormatDateTime(DateTime.Now) + ","
                    + SqlFormatter.FormatString(ActivityType.CheckForUpdates.ToString()) + ","
                    + SqlFormatter.FormatDateTime(startDateTime) + ","
                    + SqlFormatter.FormatDateTime(endDateTime) + ","
                    + SqlFormatter.FormatNullableInt(resultCode) + ","
                    + SqlFormatter.FormatString(errorMessage) + ","
                    + SqlFormatter.FormatString(errorDetails) + ","
                    + SqlFormatter.FormatString(((error == null)
                                ? null
                                : GetSerializedError(error))) + ","
                    + SqlFormatter.FormatString(Assembly.GetExecutingAssembly().GetName().Version.ToString()) + ","
                    + SqlFormatter.FormatString(sAssemblyFileVersion) + ","
                    + SqlFormatter.FormatString(((automaticUpdateSetting == null)
                                ? null
                                : automaticUpdateSetting.ToString())) + ","
                    + SqlFormatter.FormatString(installScheduleDayOfWeek) + ","
                    + SqlFormatter.FormatString(installScheduleTimeOfDay) + ","
                    + SqlFormatter.FormatString(Environment.OSVersion.Version.ToString()) + ","
                    + SqlFormatter.FormatString(Environment.OSVersion.ServicePack) + ","
                    + SqlFormatter.FormatBoolean(userSolicited) + ","
                    + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString()) + ","
                    + SqlFormatter.FormatString(applicationId) + ","
                    + SqlFormatter.FormatString(applicationDescriptor.Name) + ","
                    + SqlFormatter.FormatString(applicationDescriptor.Domain) + ","
                    + SqlFormatter.FormatString(applicationDescriptor.Version) + ","
                    + SqlFormatter.FormatBoolean(sharedDownloadsClient) + ","
                    + SqlFormatter.FormatBoolean(sharedDownloadsServer) + ","
                    + SqlFormatter.FormatBoolean(sharedDownloadsFeatureEnabled) + ","
                    + SqlFormatter.FormatNullableBoolean(isMetricsSender) + 
                    ");";

                // Runs through the helper's string overload, so no connection is opened in this
                // method.
                mPersistenceHelper.ExecuteNonQuery(commandText);
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to log check for updates activity", e);
            }
        }

        /// <summary>
        /// Checks whether a System activity with the same result code and error message was logged
        /// before, and returns the latest such start time through lastStartDateTime. errorMessage
        /// must not be null. A null resultCode is matched with IS NULL, because an equality test
        /// against NULL never matches in SQL.
        /// </summary>
        internal bool HasSystemActivityBeenLogged(int? resultCode, string errorMessage, out DateTime? lastStartDateTime)
        {
            ParamValidator.CheckIsNotNull(errorMessage, "errorMessage");

            // Only System activities are considered; other kinds never match even with the same
            // message.
            string commandText = "SELECT StartDateTime FROM ActivityLog " +
                " WHERE ActivityType = " + SqlFormatter.FormatString(ActivityType.System.ToString()) +
                "    AND ResultCode" + ((resultCode.HasValue) ? " = " + SqlFormatter.FormatNullableInt(resultCode) : " IS NULL") +
                "    AND ErrorMessage = " + SqlFormatter.FormatString(errorMessage) +
                " ORDER BY StartDateTime DESC";

            // With the descending order the first value is the most recent start time; null means
            // no match and sets the out value to null.
            object result = mPersistenceHelper.ExecuteNonTransactedScalar(commandText);

            if (result != null)
            {
                // Converted with ToLocalTime like every other stored time read in this class.
                lastStartDateTime = ((DateTime)result).ToLocalTime();
                return true;
            }

            lastStartDateTime = null;
            return false;
        }

        /// <summary>
        /// Logs a system event as one ActivityLog row of type System, with UserSolicited always
        /// false and, as in LogCheckForUpdatesActivity, no DeliveryTargetParentName column.
        /// HasSystemActivityBeenLogged can be called first to find an earlier row with the same
        /// result code and message. Failures are logged, never thrown.
        /// </summary>
        internal void LogSystemActivity(
            string applicationId,
            DateTime startDateTime,
            DateTime endDateTime,
            int? resultCode,
            Exception error,
            string errorMessage,
            string errorDetails,
            bool? isMetricsSender)
        {
            try
            {
                ApplicationDescriptor applicationDescriptor = ApplicationDescriptor.FromDatabase(applicationId);

                DeliveryTargetDataAccessor deliveryTargetDataAccessor = new DeliveryTargetDataAccessor(mDirectory);

                AutomaticUpdateSetting? automaticUpdateSetting = null;
                if (deliveryTargetDataAccessor.IsAutomaticUpdateSettingSet(applicationId))
                {
                    automaticUpdateSetting = deliveryTargetDataAccessor.GetAutomaticUpdateSetting(applicationId);
                }

                bool sharedDownloadsClient = deliveryTargetDataAccessor.GetSharedDownloadsClient(applicationId);
                bool sharedDownloadsServer = deliveryTargetDataAccessor.GetSharedDownloadsServer(applicationId);
                bool sharedDownloadsFeatureEnabled = applicationDescriptor.SharedDownloadsFeatureEnabled;

                string installScheduleDayOfWeek = null;
                string installScheduleTimeOfDay = null;
                if (automaticUpdateSetting != null)
                {
                    if (automaticUpdateSetting == AutomaticUpdateSetting.AutoInstall)
                    {
                        InstallSchedule installSchedule = deliveryTargetDataAccessor.GetAutomaticUpdateSchedule(applicationId);

                        if (installSchedule != null)
                        {
                            installScheduleDayOfWeek = installSchedule.DaysOfWeek.ToString();
                            installScheduleTimeOfDay =
                                installSchedule.TimeOfDay.ToString(TIME_OF_DAY_FORMAT, new CultureInfo("en-US"));
                        }
                    }
                }

                string commandText = "INSERT INTO ActivityLog " +
                    "(DateTime, ActivityType, StartDateTime, EndDateTime, ResultCode, ErrorMessage, ErrorDetails, SerializedError, ClientAssemblyVersion, ClientFileVersion, AutomaticUpdateSetting, InstallScheduleDaysOfWeek, InstallScheduleTimeOfDay, OSVersion, OSServicePack, UserSolicited, MetricsStatus, ApplicationId, DeliveryTargetName, DeliveryTargetDomain, DeliveryTargetVersion, SharedDownloadsClient, SharedDownloadsServer, SharedDownloadsFeatureEnabled, IsMetricsSender) " +
                    "VALUES ("
                    + SqlFormatter.FormatDateTime(DateTime.Now) + ","
                    + SqlFormatter.FormatString(ActivityType.System.ToString()) + ","
                    + SqlFormatter.FormatDateTime(startDateTime) + ","
                    + SqlFormatter.FormatDateTime(endDateTime) + ","
                    + SqlFormatter.FormatNullableInt(resultCode) + ","
                    + SqlFormatter.FormatString(errorMessage) + ","
                    + SqlFormatter.FormatString(errorDetails) + ","
                    + SqlFormatter.FormatString(((error == null)
                                ? null
                                : GetSerializedError(error))) + ","
                    + SqlFormatter.FormatString(Assembly.GetExecutingAssembly().GetName().Version.ToString()) + ","
                    + SqlFormatter.FormatString(sAssemblyFileVersion) + ","
                    + SqlFormatter.FormatString(((automaticUpdateSetting == null)
                                ? null
                                : automaticUpdateSetting.ToString())) + ","
                    + SqlFormatter.FormatString(installScheduleDayOfWeek) + ","
                    + SqlFormatter.FormatString(installScheduleTimeOfDay) + ","
                    + SqlFormatter.FormatString(Environment.OSVersion.Version.ToString()) + ","
                    + SqlFormatter.FormatString(Environment.OSVersion.ServicePack) + ","
                    + SqlFormatter.FormatBoolean(false) + ","
                    + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString()) + ","
                    + SqlFormatter.FormatString(applicationId) + ","
                    + SqlFormatter.FormatString(applicationDescriptor.Name) + ","
                    + SqlFormatter.FormatString(applicationDescriptor.Domain) + ","
                    + SqlFormatter.FormatString(applicationDescriptor.Version) + ","
                    + SqlFormatter.FormatBoolean(sharedDownloadsClient) + ","
                    + SqlFormatter.FormatBoolean(sharedDownloadsServer) + ","
                    + SqlFormatter.FormatBoolean(sharedDownloadsFeatureEnabled) + ","
                    + SqlFormatter.FormatNullableBoolean(isMetricsSender) + 
                    ");";

                mPersistenceHelper.ExecuteNonQuery(commandText);
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to log system activity", e, false);
            }
        }

        /// <summary>
        /// Sets MetricsStatus to Sent on one ActivityLog row by Id, which removes it from
        /// GetUnsentActivities results; an Id with no row changes nothing. activity must not be
        /// null, since its Id is read directly.
        /// </summary>
        internal void MarkActivityAsSent(ActivityBase activity)
        {
            string commandText = "UPDATE ActivityLog " +
                " SET MetricsStatus = " + SqlFormatter.FormatString(MetricsStatus.Sent.ToString()) +
                " WHERE Id = " + activity.Id;

            mPersistenceHelper.ExecuteNonQuery(commandText);
        }

        /// <summary>
        /// Same as MarkActivityAsSent but stores Ignored; either status takes the row out of the
        /// NotSent set.
        /// </summary>
        internal void MarkActivityAsIgnored(ActivityBase activity)
        {
            string commandText = "UPDATE ActivityLog " +
                " SET MetricsStatus = " + SqlFormatter.FormatString(MetricsStatus.Ignored.ToString()) +
                " WHERE Id = " + activity.Id;

            mPersistenceHelper.ExecuteNonQuery(commandText);
        }

        /// <summary>
        /// Returns every install activity recorded for one package, whatever its metrics status.
        /// When the package has no DeliveryPackage row the empty list comes back without querying.
        /// Errors are logged and whatever was read before the failure is returned.
        /// </summary>
        internal List<ActivityBase> GetInstallActivitiesForPackage(DeliveryPackage deliveryPackage)
        {
            ParamValidator.CheckIsNotNull(deliveryPackage, "deliveryPackage");

            List<ActivityBase> activities = new List<ActivityBase>();

            try
            {
                string recordId = null;

                using (DbConnection connection = mPersistenceHelper.OpenConnection())
                {
                    // Only the lookup needs this connection, and it is closed before the activity
                    // query runs.
                    recordId = FindDeliveryPackageRecordIdByUniqueId(connection, deliveryPackage.GetUniqueId());
                }

                if (recordId == null)
                {
                    return activities;
                }

                // The SELECT list must keep the exact 28-column order GetInstallActivities reads,
                // ending with al.DeliveryTargetParentName; the same list appears in
                // GetUnsentActivities, GetAllActivities and GetUnacknowledgedInstallActivities.
                string commandText = "SELECT dp.Xml, " +
                        "al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, al.ErrorDetails, " +
                        "al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, al.AutomaticUpdateSetting, " +
                        "al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, al.OSVersion, " +
                        "al.OSServicePack, al.UserSolicited, ial.ActivityLogId, ial.RequiredRestartType, " +
                        "al.ApplicationId, al.DeliveryTargetName, al.DeliveryTargetDomain, al.DeliveryTargetVersion,  " +
                        "al.SharedDownloadsClient, al.SharedDownloadsServer, al.SharedDownloadsFeatureEnabled, " +
                        "ial.FallbackMode, ial.FallbackTrigger, al.IsMetricsSender, al.DeliveryTargetParentName" +
                        " FROM DeliveryPackage dp, ActivityLog al, InstallActivityLog ial " +
                        " WHERE ial.DeliveryPackageId = " + recordId +
                        " AND dp.Id = ial.DeliveryPackageId" +
                        " AND al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Install.ToString()) +
                        " AND al.Id = ial.ActivityLogId;";
                
                // Appends to activities in place, so rows read before a failure stay in the list
                // returned below.
                GetInstallActivities(commandText, activities);
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to get install activities for package " + deliveryPackage.InternalName, e);
            }

            return activities;
        }

        /// <summary>
        /// Collects each activity for one delivery target whose MetricsStatus is still NotSent, in
        /// the order install, download, check for updates, system, registration. Install and
        /// download rows match through their package's DeliveryTargetId; the other three kinds have
        /// no package and match on the domain, name and version copied into ActivityLog, with
        /// DeliveryTargetParentName required to be NULL. A failure stops the remaining queries, is
        /// logged, and the list built so far is returned.
        /// </summary>
        internal List<ActivityBase> GetUnsentActivities(DeliveryTarget deliveryTarget)
        {
            List<ActivityBase> activities = new List<ActivityBase>();

            try
            {
                string deliveryTargetId = null;

                using (DbConnection connection = mPersistenceHelper.OpenConnection())
                {
                    // The target's record key is spliced into the install and download queries
                    // below.
                    deliveryTargetId = FindDeliveryTargetRecordIdByDeliveryTarget(connection, deliveryTarget);
                }

                // Install activities for this target whose metrics have not been sent.
                string commandText = "SELECT dp.Xml, " +
                        "al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                        "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                        "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                        "al.OSVersion, al.OSServicePack, al.UserSolicited, ial.ActivityLogId, ial.RequiredRestartType, " +
                        "al.ApplicationId, al.DeliveryTargetName, al.DeliveryTargetDomain, al.DeliveryTargetVersion, " +
                        "al.SharedDownloadsClient, al.SharedDownloadsServer, al.SharedDownloadsFeatureEnabled, " +
                        "ial.FallbackMode, ial.FallbackTrigger, al.IsMetricsSender, al.DeliveryTargetParentName " +
                        " FROM DeliveryPackage dp, ActivityLog al, InstallActivityLog ial " +
                        " WHERE dp.Id = ial.DeliveryPackageId" +
                        "   AND al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Install.ToString()) +
                        "   AND al.Id = ial.ActivityLogId" +
                        "   AND al.MetricsStatus = " + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString()) +
                        "   AND dp.DeliveryTargetId = " + deliveryTargetId + ";";

                // Each reader appends to the same list, so activities accumulate across the five
                // queries.
                GetInstallActivities(commandText, activities);

                commandText = "SELECT dp.Xml, " +
                        "al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                        "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                        "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                        "al.OSVersion, al.OSServicePack, al.UserSolicited, dal.ActivityLogId, dal.BytesTransferred, " +
                        "dal.FailedFileUrl, dal.FailedFileLocalName, al.ApplicationId, al.DeliveryTargetName, " +
                        "al.DeliveryTargetDomain, al.DeliveryTargetVersion, al.SharedDownloadsClient, al.SharedDownloadsServer, " +
                        "al.SharedDownloadsFeatureEnabled, al.IsMetricsSender, al.DeliveryTargetParentName " +
                        " FROM DeliveryPackage dp, ActivityLog al, DownloadActivityLog dal " +
                        " WHERE dp.Id = dal.DeliveryPackageId" +
                        "   AND al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Download.ToString()) +
                        "   AND al.Id = dal.ActivityLogId" +
                        "   AND al.MetricsStatus = " + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString()) +
                        "   AND dp.DeliveryTargetId = " + deliveryTargetId + ";";

                // Download activities follow the installs in the list.
                GetDownloadUpdateActivities(commandText, activities);

                commandText = "SELECT al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                        "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                        "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                        "al.OSVersion, al.OSServicePack, al.UserSolicited, al.Id, al.ApplicationId, al.DeliveryTargetName, " +
                        "al.DeliveryTargetDomain, al.DeliveryTargetVersion, al.SharedDownloadsClient, al.SharedDownloadsServer, " +
                        "al.SharedDownloadsFeatureEnabled, al.IsMetricsSender " +
                        " FROM ActivityLog al " +
                        " WHERE al.ActivityType = " + SqlFormatter.FormatString(ActivityType.CheckForUpdates.ToString()) +
                        "   AND al.MetricsStatus = " + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString());

                // Check-for-updates rows carry no package, so the target is matched on the copied
                // domain, name and version columns instead of a DeliveryTargetId.
                commandText += "   AND al.DeliveryTargetDomain = " + SqlFormatter.FormatString(deliveryTarget.Domain) +
                    "   AND al.DeliveryTargetParentName IS NULL" +
                    "   AND al.DeliveryTargetName = " + SqlFormatter.FormatString(deliveryTarget.Name) +
                    "   AND al.DeliveryTargetVersion = " + SqlFormatter.FormatString(deliveryTarget.Version);

                GetCheckForUpdatesActivities(commandText, activities);

                // Column order here is the one GetSystemActivities reads: Id first, and no
                // UserSolicited column.
                commandText = "SELECT al.Id, al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                        "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                        "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                        "al.OSVersion, al.OSServicePack, " +
                        "al.ApplicationId, al.DeliveryTargetName, al.DeliveryTargetDomain, al.DeliveryTargetVersion, " +
                        "al.SharedDownloadsClient, al.SharedDownloadsServer, al.SharedDownloadsFeatureEnabled, al.IsMetricsSender " +
                        " FROM ActivityLog al " +
                        " WHERE al.ActivityType = " + SqlFormatter.FormatString(ActivityType.System.ToString()) +
                        "   AND al.MetricsStatus = " + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString());


                // System rows are matched on the target the same way as check-for-updates rows.
                commandText += "   AND al.DeliveryTargetDomain = " + SqlFormatter.FormatString(deliveryTarget.Domain) +
                    "   AND al.DeliveryTargetParentName IS NULL" +
                    "   AND al.DeliveryTargetName = " + SqlFormatter.FormatString(deliveryTarget.Name) +
                    "   AND al.DeliveryTargetVersion = " + SqlFormatter.FormatString(deliveryTarget.Version);

                GetSystemActivities(commandText, activities);

                // Registration rows are joined with their RegistrationActivityLog detail row; this
                // 33-column list, with the parent name at position 15, is read in sequence by
                // GetRegistrationActivities.
                commandText = "SELECT al.Id, al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                        "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                        "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                        "al.OSVersion, al.OSServicePack, " +
                        "al.ApplicationId, al.DeliveryTargetParentName, al.DeliveryTargetName, " +
                        "al.DeliveryTargetDomain, al.DeliveryTargetVersion, al.SharedDownloadsClient, al.SharedDownloadsServer, " +
                        "al.SharedDownloadsFeatureEnabled, al.IsMetricsSender, " +
                        "ral.OSEdition, ral.OSArchitecture, ral.Locale, ral.ProcessorType, " +
                        "ral.ProcessorCount, ral.PhysicalRamInMB, ral.DiskSpaceInGB, ral.NetworkSpeedInBytesPerSecond, " +
                        "ral.ScreenResolution, ral.WindowsExperienceIndex " +
                        " FROM ActivityLog al, RegistrationActivityLog ral " +
                        " WHERE al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Registration.ToString()) +
                        "   AND al.Id = ral.ActivityLogId" +
                        "   AND al.MetricsStatus = " + SqlFormatter.FormatString(MetricsStatus.NotSent.ToString());

                commandText += "   AND al.DeliveryTargetDomain = " + SqlFormatter.FormatString(deliveryTarget.Domain) +
                    "   AND al.DeliveryTargetParentName IS NULL" +
                    "   AND al.DeliveryTargetName = " + SqlFormatter.FormatString(deliveryTarget.Name) +
                    "   AND al.DeliveryTargetVersion = " + SqlFormatter.FormatString(deliveryTarget.Version);

                // Registration activities are added last.
                GetRegistrationActivities(commandText, activities);
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to get unsent activities.", e);
            }

            return activities;
        }

        /// <summary>
        /// Runs an install-activity query and appends one InstallUpdateActivity per row, reading
        /// columns by the fixed positions below, which match every SELECT passed to it. There is no
        /// per-row error handling, so one bad row throws out of the method and the rows after it
        /// are not read; callers catch and log.
        /// </summary>
        private void GetInstallActivities(string commandText, List<ActivityBase> activities)
        {
            // The helper returns all rows at once as object arrays; NULL columns are tested
            // against null below.
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            int dataIndex = 0;
            int startDateTimeIndex = 1;
            int endDateTimeIndex = 2;
            int resultCodeIndex = 3;
            int errorMessageIndex = 4;
            int errorDetailsIndex = 5;
            int serializedErrorIndex = 6;
            int clientAssemblyVersionIndex = 7;
            int clientFileVersionIndex = 8;
            int automaticUpdateSettingIndex = 9;
            int installScheduleDaysOfWeekIndex = 10;
            int installScheduleTimeOfDayIndex = 11;
            int osVersionIndex = 12;
            int osServicePackIndex = 13;
            int userSolicitedIndex = 14;
            int activityLogIdIndex = 15;
            int requiredRestartTypeIndex = 16;
            int applicationIdIndex = 17;
            int deliveryTargetNameIndex = 18;
            int deliveryTargetDomainIndex = 19;
            int deliveryTargetVersionIndex = 20;
            int sharedDownloadsClientIndex = 21;
            int sharedDownloadsServerIndex = 22;
            int sharedDownloadsFeatureEnableIndex = 23;
            int fallbackModeIndex = 24;
            int fallbackTriggerIndex = 25;
            int isMetricsSenderIndex = 26;
            int deliveryTargetParentNameIndex = 27;

            for (int i = 0; i < rows.Count; i++)
            {
                object[] row = rows[i];

                // The stored package XML becomes the activity's update package once ApplicationId
                // has been set further down.
                DeliveryPackageData deliveryPackageData =
                    (DeliveryPackageData)XmlSerializer.FromXml(
                        new DeliveryPackageData(), (string)row[dataIndex]);

                InstallUpdateActivity activity = new InstallUpdateActivity();
                // Enum.Parse runs without ignoreCase here, so the stored text must match a
                // RestartType name exactly, as RestartType.ToString wrote it in
                // LogInstallActivity.
                activity.SetRequiredRestartType((RestartType)Enum.Parse(typeof(RestartType), (string)row[requiredRestartTypeIndex]));
                // End and start times are unboxed as non-null DateTime values and converted with
                // ToLocalTime.
                activity.SetEndDateTime(((DateTime)row[endDateTimeIndex]).ToLocalTime());
                if (row[serializedErrorIndex] != null)
                {
                    // GetDeserializedError returns null when the stored text cannot be decoded,
                    // and that null is what gets passed on.
                    activity.SetError(GetDeserializedError((string)row[serializedErrorIndex]));
                }
                activity.SetErrorDetails((string)row[errorDetailsIndex]);
                activity.SetErrorMessage((string)row[errorMessageIndex]);
                // ResultCode is nullable; the setter runs only for a stored value, which is
                // unboxed as int.
                if (row[resultCodeIndex] != null)
                {
                    activity.SetResultCode((int)row[resultCodeIndex]);
                }

                activity.SetStartDateTime(((DateTime)row[startDateTimeIndex]).ToLocalTime());
                activity.ClientAssemblyVersion = (string)row[clientAssemblyVersionIndex];
                activity.ClientFileVersion = (string)row[clientFileVersionIndex];

                // Stored as the enum's text and parsed case-insensitively.
                if (row[automaticUpdateSettingIndex] != null)
                {
                    activity.AutomaticUpdateSetting =
                        (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting),
                                                           (string)row[automaticUpdateSettingIndex], true);
                }

                // The schedule is rebuilt only when both schedule columns are present, which the
                // log methods write together for automatic install.
                if (row[installScheduleTimeOfDayIndex] != null && row[installScheduleDaysOfWeekIndex] != null)
                {
                    // Parses the HHmm text back into a DateTime on today's date; only its time of
                    // day carries meaning.
                    DateTime timeOfDay = DateTime.ParseExact((string)row[installScheduleTimeOfDayIndex], TIME_OF_DAY_FORMAT,
                        new CultureInfo("en-US"));

                    DaysOfWeek daysOfWeek = (DaysOfWeek)Enum.Parse(typeof(DaysOfWeek),
                                                                    (string)row[installScheduleDaysOfWeekIndex], true);

                    activity.AutoInstallSchedule = new InstallSchedule(timeOfDay, daysOfWeek);
                }

                activity.OSVersion = (string)row[osVersionIndex];
                activity.OSServicePack = (string)row[osServicePackIndex];
                // UserSolicited and the shared-downloads flags are unboxed as bool, so a NULL in
                // those columns throws.
                activity.UserSolicited = (bool)row[userSolicitedIndex];
                // The Id comes from ActivityLogId, the ActivityLog key that MarkActivityAsSent and
                // MarkActivityAsIgnored take.
                activity.Id = (long)row[activityLogIdIndex];
                activity.ApplicationId = (string)row[applicationIdIndex];
                // Must follow the ApplicationId assignment, since the conversion takes
                // activity.ApplicationId; the result is cast to UpdatePackage.
                activity.SetUpdatePackage((UpdatePackage)DataConverter.Convert(deliveryPackageData, activity.ApplicationId));
                activity.DeliveryTargetParentName = (string)row[deliveryTargetParentNameIndex]; 
                activity.DeliveryTargetName = (string)row[deliveryTargetNameIndex];
                activity.DeliveryTargetDomain = (string)row[deliveryTargetDomainIndex];
                activity.DeliveryTargetVersion = (string)row[deliveryTargetVersionIndex];
                activity.SharedDownloadsClient = (bool)row[sharedDownloadsClientIndex];
                activity.SharedDownloadsServer = (bool)row[sharedDownloadsServerIndex];
                activity.SharedDownloadsFeatureEnabled = (bool)row[sharedDownloadsFeatureEnableIndex];
                activity.SetFallbackMode((bool)row[fallbackModeIndex]);

                // FallbackTrigger is nullable in the table; a NULL leaves the activity's trigger
                // unset.
                if (row[fallbackTriggerIndex] != null)
                {
                    activity.SetFallbackTrigger((int?)row[fallbackTriggerIndex]);
                }

                // Casting to bool? keeps a null column as null.
                activity.IsMetricsSender = (bool?)row[isMetricsSenderIndex];

                // Each row becomes one activity, added in query order.
                activities.Add(activity);
}
        }

        /// <summary>
        /// Download counterpart of GetInstallActivities, one DownloadUpdateActivity per row.
        /// BytesTransferred, FailedFileUrl and FailedFileLocalName sit at positions 16 to 18 where
        /// the install reader has its restart type, so the application and target columns follow
        /// from 19 onward.
        /// </summary>
        private void GetDownloadUpdateActivities(string commandText, List<ActivityBase> activities)
        {
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            int dataIndex = 0;
            int startDateTimeIndex = 1;
            int endDateTimeIndex = 2;
            int resultCodeIndex = 3;
            int errorMessageIndex = 4;
            int errorDetailsIndex = 5;
            int serializedErrorIndex = 6;
            int clientAssemblyVersionIndex = 7;
            int clientFileVersionIndex = 8;
            int automaticUpdateSettingIndex = 9;
            int installScheduleDaysOfWeekIndex = 10;
            int installScheduleTimeOfDayIndex = 11;
            int osVersionIndex = 12;
            int osServicePackIndex = 13;
            int userSolicitedIndex = 14;
            int activityLogIdIndex = 15;
            int bytesTransferredIndex = 16;
            int failedFileUrlIndex = 17;
            int failedFileLocalNameIndex = 18;
            int applicationIdIndex = 19;
            int deliveryTargetNameIndex = 20;
            int deliveryTargetDomainIndex = 21;
            int deliveryTargetVersionIndex = 22;
            int sharedDownloadsClientIndex = 23;
            int sharedDownloadsServerIndex = 24;
            int sharedDownloadsFeatureEnableIndex = 25;
            int isMetricsSenderIndex = 26;
            int deliveryTargetParentNameIndex = 27;

            for (int i = 0; i < rows.Count; i++)
            {
                object[] row = rows[i];

                DeliveryPackageData deliveryPackageData =
                    (DeliveryPackageData)XmlSerializer.FromXml(
                        new DeliveryPackageData(), (string)row[dataIndex]);

                DownloadUpdateActivity activity = new DownloadUpdateActivity();
                // BytesTransferred keeps its default when the column is NULL.
                if (row[bytesTransferredIndex] != null)
                {
                    activity.BytesTransferred = (long)row[bytesTransferredIndex];
                }
                activity.SetEndDateTime(((DateTime)row[endDateTimeIndex]).ToLocalTime());
                if (row[serializedErrorIndex] != null)
                {
                    activity.SetError(GetDeserializedError((string)row[serializedErrorIndex]));
                }
                activity.SetErrorDetails((string)row[errorDetailsIndex]);
                activity.SetErrorMessage((string)row[errorMessageIndex]);
                if (row[resultCodeIndex] != null)
                {
                    activity.SetResultCode((int)row[resultCodeIndex]);
                }

                activity.SetStartDateTime(((DateTime)row[startDateTimeIndex]).ToLocalTime());
                activity.ClientAssemblyVersion = (string)row[clientAssemblyVersionIndex];
                activity.ClientFileVersion = (string)row[clientFileVersionIndex];

                if (row[automaticUpdateSettingIndex] != null)
                {
                    activity.AutomaticUpdateSetting =
                        (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting),
                                                           (string)row[automaticUpdateSettingIndex], true);
                }

                // Schedule columns are rebuilt as in the install reader, with days parsed
                // case-insensitively.
                if (row[installScheduleTimeOfDayIndex] != null && row[installScheduleDaysOfWeekIndex] != null)
                {
                    DateTime timeOfDay = DateTime.ParseExact((string)row[installScheduleTimeOfDayIndex], TIME_OF_DAY_FORMAT,
                        new CultureInfo("en-US"));

                    DaysOfWeek daysOfWeek = (DaysOfWeek)Enum.Parse(typeof(DaysOfWeek),
                                                                    (string)row[installScheduleDaysOfWeekIndex], true);

                    activity.AutoInstallSchedule = new InstallSchedule(timeOfDay, daysOfWeek);
                }

                activity.OSVersion = (string)row[osVersionIndex];
                activity.OSServicePack = (string)row[osServicePackIndex];
                activity.UserSolicited = (bool)row[userSolicitedIndex];
                activity.Id = (long)row[activityLogIdIndex];
                activity.FailedFileUrl = (string)row[failedFileUrlIndex];
                activity.FailedFileLocalName = (string)row[failedFileLocalNameIndex];
                activity.ApplicationId = (string)row[applicationIdIndex];
                // As in the install reader, ApplicationId is set first because the converter takes
                // it.
                activity.SetUpdatePackage((UpdatePackage)DataConverter.Convert(deliveryPackageData, activity.ApplicationId));
                activity.DeliveryTargetParentName = (string)row[deliveryTargetParentNameIndex];
                activity.DeliveryTargetName = (string)row[deliveryTargetNameIndex];
                activity.DeliveryTargetDomain = (string)row[deliveryTargetDomainIndex];
                activity.DeliveryTargetVersion = (string)row[deliveryTargetVersionIndex];
                activity.SharedDownloadsClient = (bool)row[sharedDownloadsClientIndex];
                activity.SharedDownloadsServer = (bool)row[sharedDownloadsServerIndex];
                activity.SharedDownloadsFeatureEnabled = (bool)row[sharedDownloadsFeatureEnableIndex];
                activity.IsMetricsSender = (bool?)row[isMetricsSenderIndex];

                activities.Add(activity);
            }
        }

        /// <summary>
        /// Builds RegistrationActivity objects by walking each row with a pre-incremented index, so
        /// every read takes the next column and the code order must equal the SELECT order used in
        /// GetUnsentActivities and GetAllActivities. Adding, removing or moving a column in either
        /// SELECT shifts every later read.
        /// </summary>
        private void GetRegistrationActivities(string commandText, List<ActivityBase> activities)
        {
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            for (int i = 0; i < rows.Count; i++)
            {
                object[] row = rows[i];

                // Starts at -1 so the first ++index reads column 0.
                int index = -1;

                RegistrationActivity activity = new RegistrationActivity();
                // Position 0 is al.Id in both registration queries.
                activity.Id = (long)row[++index];
                activity.SetStartDateTime(((DateTime)row[++index]).ToLocalTime());
                activity.SetEndDateTime(((DateTime)row[++index]).ToLocalTime());

                // The test and the read use one position: ++index advances once in the condition
                // and row[index] reuses it.
                if (row[++index] != null)
                {
                    activity.SetResultCode((int)row[index]);
                }

                activity.SetErrorDetails((string)row[++index]);
                activity.SetErrorMessage((string)row[++index]);

                if (row[++index] != null)
                {
                    activity.SetError(GetDeserializedError((string)row[index]));
                }

                activity.ClientAssemblyVersion = (string)row[++index];
                activity.ClientFileVersion = (string)row[++index];

                if (row[++index] != null)
                {
                    activity.AutomaticUpdateSetting =
                        (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting), (string)row[index], true);
                }

                // Both schedule positions are taken first and then tested together, keeping the
                // index in step whether or not a schedule is present.
                int installScheduleDaysOfWeekIndex = ++index;
                int installScheduleTimeOfDayIndex = ++index;

                if (row[installScheduleTimeOfDayIndex] != null && row[installScheduleDaysOfWeekIndex] != null)
                {
                    DateTime timeOfDay = DateTime.ParseExact((string)row[installScheduleTimeOfDayIndex], TIME_OF_DAY_FORMAT,
                        new CultureInfo("en-US"));

                    DaysOfWeek daysOfWeek = (DaysOfWeek)Enum.Parse(typeof(DaysOfWeek),
                                                                    (string)row[installScheduleDaysOfWeekIndex], true);

                    activity.AutoInstallSchedule = new InstallSchedule(timeOfDay, daysOfWeek);
                }

                activity.OSVersion = (string)row[++index];
                activity.OSServicePack = (string)row[++index];
                activity.ApplicationId = (string)row[++index];
                // Unlike the check-for-updates and system readers, registration rows carry a
                // parent name, at position 15.
                activity.DeliveryTargetParentName = (string)row[++index];

                activity.DeliveryTargetName = (string)row[++index];
                activity.DeliveryTargetDomain = (string)row[++index];
                activity.DeliveryTargetVersion = (string)row[++index];
                activity.SharedDownloadsClient = (bool)row[++index];
                activity.SharedDownloadsServer = (bool)row[++index];
                activity.SharedDownloadsFeatureEnabled = (bool)row[++index];
                // Position 22 ends the ActivityLog part of the row; the RegistrationActivityLog
                // columns follow.
                activity.IsMetricsSender = (bool?)row[++index];

                activity.OSEdition = (string)row[++index];
                activity.OSArchitecture = (string)row[++index];
                activity.Locale = (string)row[++index];
                activity.ProcessorType = (string)row[++index];
                // ProcessorCount is unboxed as int and the three size values as long, so the
                // stored values must come back as exactly those types.
                activity.ProcessorCount = (int)row[++index];
                activity.PhysicalRamInMB = (long)row[++index];
                activity.DiskSpaceInGB = (long)row[++index];
                activity.NetworkSpeedInBytesPerSecond = (long)row[++index];
                activity.ScreenResolution = (string)row[++index];

                if (row[++index] != null)
                {
                    // Convert.ToSingle accepts whatever numeric type the stored value comes back
                    // as, where a direct unboxing cast would need an exact float.
                    activity.WindowsExperienceIndex = Convert.ToSingle(row[index]);
                }

                activities.Add(activity);
            }
        }

        /// <summary>
        /// Reads CheckForUpdatesActivity rows: 23 columns beginning with StartDateTime, with the
        /// ActivityLog Id at position 14, no package XML and no parent name.
        /// </summary>
        private void GetCheckForUpdatesActivities(string commandText, List<ActivityBase> activities)
        {
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            int startDateTimeIndex = 0;
            int endDateTimeIndex = 1;
            int resultCodeIndex = 2;
            int errorMessageIndex = 3;
            int errorDetailsIndex = 4;
            int serializedErrorIndex = 5;
            int clientAssemblyVersionIndex = 6;
            int clientFileVersionIndex = 7;
            int automaticUpdateSettingIndex = 8;
            int installScheduleDaysOfWeekIndex = 9;
            int installScheduleTimeOfDayIndex = 10;
            int osVersionIndex = 11;
            int osServicePackIndex = 12;
            int userSolicitedIndex = 13;
            int activityLogIdIndex = 14;
            int applicationIdIndex = 15;
            int deliveryTargetNameIndex = 16;
            int deliveryTargetDomainIndex = 17;
            int deliveryTargetVersionIndex = 18;
            int sharedDownloadsClientIndex = 19;
            int sharedDownloadsServerIndex = 20;
            int sharedDownloadsFeatureEnableIndex = 21;
            int isMetricsSenderIndex = 22;

            for (int i = 0; i < rows.Count; i++)
            {
                object[] row = rows[i];

                CheckForUpdatesActivity activity = new CheckForUpdatesActivity();

                activity.SetEndDateTime(((DateTime)row[endDateTimeIndex]).ToLocalTime());
                if (row[serializedErrorIndex] != null)
                {
                    activity.SetError(GetDeserializedError((string)row[serializedErrorIndex]));
                }
                activity.SetErrorDetails((string)row[errorDetailsIndex]);
                activity.SetErrorMessage((string)row[errorMessageIndex]);
                if (row[resultCodeIndex] != null)
                {
                    activity.SetResultCode((int)row[resultCodeIndex]);
                }

                activity.SetStartDateTime(((DateTime)row[startDateTimeIndex]).ToLocalTime());
                activity.ClientAssemblyVersion = (string)row[clientAssemblyVersionIndex];
                activity.ClientFileVersion = (string)row[clientFileVersionIndex];

                if (row[automaticUpdateSettingIndex] != null)
                {
                    activity.AutomaticUpdateSetting =
                        (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting), (string)row[automaticUpdateSettingIndex], true);
                }

                if (row[installScheduleTimeOfDayIndex] != null && row[installScheduleDaysOfWeekIndex] != null)
                {
                    DateTime timeOfDay = DateTime.ParseExact((string)row[installScheduleTimeOfDayIndex], TIME_OF_DAY_FORMAT,
                        new CultureInfo("en-US"));

                    // DaysOfWeek is parsed here without ignoreCase, so the text must match the
                    // enum names exactly as DaysOfWeek.ToString wrote them.
                    DaysOfWeek daysOfWeek = (DaysOfWeek)Enum.Parse(typeof(DaysOfWeek), (string)row[installScheduleDaysOfWeekIndex]);

                    activity.AutoInstallSchedule = new InstallSchedule(timeOfDay, daysOfWeek);
                }

                activity.OSVersion = (string)row[osVersionIndex];
                activity.OSServicePack = (string)row[osServicePackIndex];
                activity.UserSolicited = (bool)row[userSolicitedIndex];
                // Position 14 is al.Id, taken directly from ActivityLog.
                activity.Id = (long)row[activityLogIdIndex];
                activity.ApplicationId = (string)row[applicationIdIndex];
                activity.DeliveryTargetName = (string)row[deliveryTargetNameIndex];
                activity.DeliveryTargetDomain = (string)row[deliveryTargetDomainIndex];
                activity.DeliveryTargetVersion = (string)row[deliveryTargetVersionIndex];
                activity.SharedDownloadsClient = (bool)row[sharedDownloadsClientIndex];
                activity.SharedDownloadsServer = (bool)row[sharedDownloadsServerIndex];
                activity.SharedDownloadsFeatureEnabled = (bool)row[sharedDownloadsFeatureEnableIndex];
                activity.IsMetricsSender = (bool?)row[isMetricsSenderIndex];

                activities.Add(activity);
            }
        }

        /// <summary>
        /// Reads SystemActivity rows: 22 columns with the Id first and no UserSolicited column,
        /// matching the System SELECT lists in GetUnsentActivities and GetAllActivities.
        /// </summary>
        private void GetSystemActivities(string commandText, List<ActivityBase> activities)
        {
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            int idIndex = 0;
            int startDateTimeIndex = 1;
            int endDateTimeIndex = 2;
            int resultCodeIndex = 3;
            int errorMessageIndex = 4;
            int errorDetailsIndex = 5;
            int serializedErrorIndex = 6;
            int clientAssemblyVersionIndex = 7;
            int clientFileVersionIndex = 8;
            int automaticUpdateSettingIndex = 9;
            int installScheduleDaysOfWeekIndex = 10;
            int installScheduleTimeOfDayIndex = 11;
            int osVersionIndex = 12;
            int osServicePackIndex = 13;
            int applicationIdIndex = 14;
            int deliveryTargetNameIndex = 15;
            int deliveryTargetDomainIndex = 16;
            int deliveryTargetVersionIndex = 17;
            int sharedDownloadsClientIndex = 18;
            int sharedDownloadsServerIndex = 19;
            int sharedDownloadsFeatureEnableIndex = 20;
            int isMetricsSenderIndex = 21;

            for (int i = 0; i < rows.Count; i++)
            {
                object[] row = rows[i];

                SystemActivity activity = new SystemActivity();

                activity.SetEndDateTime(((DateTime)row[endDateTimeIndex]).ToLocalTime());
                if (row[serializedErrorIndex] != null)
                {
                    activity.SetError(GetDeserializedError((string)row[serializedErrorIndex]));
                }
                activity.SetErrorDetails((string)row[errorDetailsIndex]);
                activity.SetErrorMessage((string)row[errorMessageIndex]);
                if (row[resultCodeIndex] != null)
                {
                    activity.SetResultCode((int)row[resultCodeIndex]);
                }

                activity.SetStartDateTime(((DateTime)row[startDateTimeIndex]).ToLocalTime());
                activity.ClientAssemblyVersion = (string)row[clientAssemblyVersionIndex];
                activity.ClientFileVersion = (string)row[clientFileVersionIndex];

                if (row[automaticUpdateSettingIndex] != null)
                {
                    activity.AutomaticUpdateSetting =
                        (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting), (string)row[automaticUpdateSettingIndex], true);
                }

                if (row[installScheduleTimeOfDayIndex] != null && row[installScheduleDaysOfWeekIndex] != null)
                {
                    DateTime timeOfDay = DateTime.ParseExact((string)row[installScheduleTimeOfDayIndex], TIME_OF_DAY_FORMAT,
                        new CultureInfo("en-US"));

                    DaysOfWeek daysOfWeek = (DaysOfWeek)Enum.Parse(typeof(DaysOfWeek), (string)row[installScheduleDaysOfWeekIndex], true);

                    activity.AutoInstallSchedule = new InstallSchedule(timeOfDay, daysOfWeek);
                }

                activity.OSVersion = (string)row[osVersionIndex];
                activity.OSServicePack = (string)row[osServicePackIndex];
                // Position 0 is al.Id, read after the other fields.
                activity.Id = (long)row[idIndex];
                activity.ApplicationId = (string)row[applicationIdIndex];
                activity.DeliveryTargetName = (string)row[deliveryTargetNameIndex];
                activity.DeliveryTargetDomain = (string)row[deliveryTargetDomainIndex];
                activity.DeliveryTargetVersion = (string)row[deliveryTargetVersionIndex];
                activity.SharedDownloadsClient = (bool)row[sharedDownloadsClientIndex];
                activity.SharedDownloadsServer = (bool)row[sharedDownloadsServerIndex];
                activity.SharedDownloadsFeatureEnabled = (bool)row[sharedDownloadsFeatureEnableIndex];
                activity.IsMetricsSender = (bool?)row[isMetricsSenderIndex];

                activities.Add(activity);
            }
        }
        
        /// <summary>
        /// Returns activities of all five kinds, optionally limited by delivery targets, a time
        /// range and a count. Queries run in a fixed order, install, download, registration, check
        /// for updates, system, and after each one the method returns early once the count reaches
        /// limit, cutting the list to exactly limit entries. Example: limit 10 with 7 installs and
        /// 5 downloads returns the 7 installs and the first 3 downloads without running the last
        /// three queries.
        /// </summary>
        internal List<ActivityBase> GetAllActivities(
            DeliveryTarget[] deliveryTargets,
            DateTime? startDateTime,
            DateTime? endDateTime,
            int? limit)
        {
            if (deliveryTargets != null && deliveryTargets.Length == 0)
            {
                throw new ArgumentOutOfRangeException("deliveryTargets", "DeliveryTargets array can't be empty");
            }

            // A null limit means no cap; zero or a negative value throws.
            if (limit != null && limit < 1)
            {
                throw new ArgumentOutOfRangeException("limit", "Limit cannot be < 1.");
            }

            List<ActivityBase> activities = new List<ActivityBase>();

            try
            {
                // The target filter sits right after the first WHERE condition because its text
                // starts with ' AND'.
                string commandText = "SELECT dp.Xml, " +
                    "al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                    "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                    "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                    "al.OSVersion, al.OSServicePack, al.UserSolicited, ial.ActivityLogId, ial.RequiredRestartType, " +
                    "al.ApplicationId, al.DeliveryTargetName, al.DeliveryTargetDomain, al.DeliveryTargetVersion, " +
                    "al.SharedDownloadsClient, al.SharedDownloadsServer, al.SharedDownloadsFeatureEnabled, " +
                    "ial.FallbackMode, ial.FallbackTrigger, al.IsMetricsSender, al.DeliveryTargetParentName " +
                    " FROM DeliveryPackage dp, ActivityLog al, InstallActivityLog ial " +
                    " WHERE dp.Id = ial.DeliveryPackageId" +
                            GetDeliveryTargetANDCriteria(deliveryTargets) +
                    "   AND al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Install.ToString()) +
                    "   AND al.Id = ial.ActivityLogId";

                // AppendDateTimeRange adds nothing when both bounds are null.
                commandText = AppendDateTimeRange(commandText, startDateTime, endDateTime);

                GetInstallActivities(commandText, activities);

                // Early return once the limit is reached; GetRange copies the first limit items.
                if (limit != null && activities.Count >= limit)
                {
                    return activities.GetRange(0, (int)limit);
                }

                // Download query, built like the install query with the package target filter.
                commandText = "SELECT dp.Xml, " +
                    "al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                    "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                    "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                    "al.OSVersion, al.OSServicePack, al.UserSolicited, dal.ActivityLogId, dal.BytesTransferred, " +
                    "dal.FailedFileUrl, dal.FailedFileLocalName, al.ApplicationId, al.DeliveryTargetName, " +
                    "al.DeliveryTargetDomain, al.DeliveryTargetVersion, al.SharedDownloadsClient, al.SharedDownloadsServer, " +
                    "al.SharedDownloadsFeatureEnabled, al.IsMetricsSender, al.DeliveryTargetParentName " +
                    " FROM DeliveryPackage dp, ActivityLog al, DownloadActivityLog dal " +
                    " WHERE dp.Id = dal.DeliveryPackageId" +
                            GetDeliveryTargetANDCriteria(deliveryTargets) +
                    "   AND al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Download.ToString()) +
                    "   AND al.Id = dal.ActivityLogId";

                commandText = AppendDateTimeRange(commandText, startDateTime, endDateTime);

                GetDownloadUpdateActivities(commandText, activities);

                if (limit != null && activities.Count >= limit)
                {
                    return activities.GetRange(0, (int)limit);
                }

                // This query gets only the time range; no target condition is appended to it.
                commandText = "SELECT al.Id, al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                    "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                    "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                    "al.OSVersion, al.OSServicePack, " +
                    "al.ApplicationId, al.DeliveryTargetParentName, al.DeliveryTargetName, " +
                    "al.DeliveryTargetDomain, al.DeliveryTargetVersion, al.SharedDownloadsClient, al.SharedDownloadsServer, " +
                    "al.SharedDownloadsFeatureEnabled, al.IsMetricsSender, " +
                    "ral.OSEdition, ral.OSArchitecture, ral.Locale, ral.ProcessorType, " +
                    "ral.ProcessorCount, ral.PhysicalRamInMB, ral.DiskSpaceInGB, ral.NetworkSpeedInBytesPerSecond, " +
                    "ral.ScreenResolution, ral.WindowsExperienceIndex " +
                    " FROM ActivityLog al, RegistrationActivityLog ral " +
                    " WHERE al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Registration.ToString()) +
                    "   AND al.Id = ral.ActivityLogId";

                commandText = AppendDateTimeRange(commandText, startDateTime, endDateTime);
                        
                GetRegistrationActivities(commandText, activities);

                if (limit != null && activities.Count >= limit)
                {
                    return activities.GetRange(0, (int)limit);
                }

                commandText = "SELECT al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                    "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                    "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                    "al.OSVersion, al.OSServicePack, al.UserSolicited, al.Id, al.ApplicationId, al.DeliveryTargetName, " +
                    "al.DeliveryTargetDomain, al.DeliveryTargetVersion, al.SharedDownloadsClient, al.SharedDownloadsServer, " +
                    "al.SharedDownloadsFeatureEnabled, al.IsMetricsSender" +
                    " FROM ActivityLog al" +
                    " WHERE al.ActivityType = " + SqlFormatter.FormatString(ActivityType.CheckForUpdates.ToString());

                commandText = AppendDateTimeRange(commandText, startDateTime, endDateTime);

                // Check-for-updates rows have no package, so targets apply through their
                // application ids after the time range.
                commandText = GetDeliveryTargetANDCriteriaForNonPackageSpecificQuery(deliveryTargets, commandText);

                GetCheckForUpdatesActivities(commandText, activities);

                if (limit != null && activities.Count >= limit)
                {
                    return activities.GetRange(0, (int)limit);
                }

                commandText = "SELECT al.Id, al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, " +
                    "al.ErrorDetails, al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, " +
                    "al.AutomaticUpdateSetting, al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, " +
                    "al.OSVersion, al.OSServicePack, " +
                    "al.ApplicationId, al.DeliveryTargetName, al.DeliveryTargetDomain, al.DeliveryTargetVersion, " +
                    "al.SharedDownloadsClient, al.SharedDownloadsServer, al.SharedDownloadsFeatureEnabled, al.IsMetricsSender" +
                    " FROM ActivityLog al" +
                    " WHERE al.ActivityType = " + SqlFormatter.FormatString(ActivityType.System.ToString());

                // Time range first, then target filter; both add AND conditions, so the order does
                // not change the result.
                commandText = AppendDateTimeRange(commandText, startDateTime, endDateTime);

                commandText = GetDeliveryTargetANDCriteriaForNonPackageSpecificQuery(deliveryTargets, commandText);

                GetSystemActivities(commandText, activities);

                if (limit != null && activities.Count >= limit)
                {
                    return activities.GetRange(0, (int)limit);
                }

            }
            catch (Exception e)
            {
                // On failure the activities gathered before it are returned.
                sLogger.Error("Failed to get all activities.", e);
            }

            return activities;
        }

        /// <summary>
        /// Convenience overload with no target filter.
        /// </summary>
        internal List<ActivityBase> GetAllActivities(DateTime? startDateTime, DateTime? endDateTime, int? limit)
        {
            return GetAllActivities(null, startDateTime, endDateTime, limit);
        }

        /// <summary>
        /// Adds the time-range condition shared by the activity queries: a start bound compares
        /// with al.StartDateTime and an end bound with al.EndDateTime, both inclusive, so with both
        /// bounds an activity must start at or after the start and end at or before the end. Null
        /// for both returns the command unchanged. The text assumes the alias al and an existing
        /// WHERE.
        /// </summary>
        private static string AppendDateTimeRange(string command, DateTime? startDateTime, DateTime? endDateTime)
        {
            if (startDateTime != null && endDateTime != null)
            {
                command += "    AND (al.StartDateTime >= " + SqlFormatter.FormatDateTime((DateTime)startDateTime) +
                    "    AND al.EndDateTime <= " + SqlFormatter.FormatDateTime((DateTime)endDateTime) + ")";
            }
            else if (startDateTime != null)
            {
                command += "    AND al.StartDateTime >= " + SqlFormatter.FormatDateTime((DateTime)startDateTime);
            }
            else if (endDateTime != null)
            {
                command += "    AND al.EndDateTime <= " + SqlFormatter.FormatDateTime((DateTime)endDateTime);
            }

            return command;
        }

        /// <summary>
        /// Overload that acknowledges install activities of every target.
        /// </summary>
        internal void AcknowledgeUnacknowledgedInstallActivities()
        {
            AcknowledgeUnacknowledgedInstallActivities(null);
        }

        /// <summary>
        /// Sets AcknowledgedByUser on install activity rows, either all of them for null targets or
        /// those whose package belongs to one of the given targets; rows already acknowledged are
        /// rewritten with the same value.
        /// </summary>
        internal void AcknowledgeUnacknowledgedInstallActivities(DeliveryTarget[] deliveryTargets)
        {
            if (deliveryTargets != null && deliveryTargets.Length == 0)
            {
                throw new ArgumentOutOfRangeException("deliveryTargets", "DeliveryTargets array can't be empty");
            }

            // Null targets leave no WHERE clause, so every InstallActivityLog row is updated.
            string commandText = "Update InstallActivityLog SET AcknowledgedByUser = 1" +
                          this.GetDeliveryPackageIdWHEREClause(deliveryTargets) + ";";

            mPersistenceHelper.ExecuteNonQuery(commandText);
        }

        /// <summary>
        /// Builds a WHERE clause on DeliveryPackageId listing every DeliveryPackage row that
        /// belongs to one of the targets, or an empty string for null targets. The result starts
        /// with ' WHERE', so it is appended directly after a table name.
        /// </summary>
        private string GetDeliveryPackageIdWHEREClause(DeliveryTarget[] deliveryTargets)
        {
            if (deliveryTargets == null)
            {
                return "";
            }

            // A separate connection is opened for the target and package lookups.
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                List<string> ids = new List<string>();

                foreach (DeliveryTarget deliveryTarget in deliveryTargets)
                {
                    ids.Add(FindDeliveryTargetRecordIdByDeliveryTarget(connection, deliveryTarget));
                }

                DbCommand command = connection.CreateCommand();
                // Finds every package of those targets; ids holds the target record keys.
                command.CommandText = "SELECT Id FROM DeliveryPackage WHERE DeliveryTargetId IN (" + String.Join(",", ids.ToArray()) + ");";

                List<object[]> rows = mPersistenceHelper.ExecuteReader(command);

                // An empty IN list is avoided, and GetDownloadJobsInProgress appends ' AND ...'
                // straight after this clause, so a WHERE clause is always returned for non-null
                // targets.
                if (rows.Count == 0)
                {
                    return " WHERE DeliveryPackageId = 0"; // Setting dummy 0 entry since there are no rows
                }

                string[] rowIds = new string[rows.Count];
                for (int i = 0; i < rows.Count; i++)
                {
                    // Keys are converted with ToString and joined without quotes, because
                    // DeliveryPackageId is compared as a number.
                    rowIds[i] = rows[i][0].ToString();
                }

                return " WHERE DeliveryPackageId IN (" + String.Join(",", rowIds) + ")";
            }
        }

        /// <summary>
        /// Overload covering every target.
        /// </summary>
        internal List<ActivityBase> GetUnacknowledgedInstallActivities()
        {
            return GetUnacknowledgedInstallActivities(null);
        }

        /// <summary>
        /// Returns install activities not yet acknowledged, for all or the given targets, through
        /// GetInstallActivities with the same 28-column list;
        /// AcknowledgeUnacknowledgedInstallActivities removes them from this result.
        /// </summary>
        internal List<ActivityBase> GetUnacknowledgedInstallActivities(DeliveryTarget[] deliveryTargets)
        {
            if (deliveryTargets != null && deliveryTargets.Length == 0)
            {
                throw new ArgumentOutOfRangeException("deliveryTargets", "DeliveryTargets array can't be empty");
            }

            // GetDeliveryTargetANDCriteria runs while this text is built, before the try block, so
            // a failure resolving targets reaches the caller; only errors while reading rows are
            // logged.
            string commandText = "SELECT dp.Xml, " +
                    "al.StartDateTime, al.EndDateTime, al.ResultCode, al.ErrorMessage, al.ErrorDetails, " +
                    "al.SerializedError, al.ClientAssemblyVersion, al.ClientFileVersion, al.AutomaticUpdateSetting, " +
                    "al.InstallScheduleDaysOfWeek, al.InstallScheduleTimeOfDay, al.OSVersion, " +
                    "al.OSServicePack, al.UserSolicited, ial.ActivityLogId, ial.RequiredRestartType, " +
                    "al.ApplicationId, al.DeliveryTargetName, al.DeliveryTargetDomain, al.DeliveryTargetVersion,  " +
                    "al.SharedDownloadsClient, al.SharedDownloadsServer, al.SharedDownloadsFeatureEnabled, " +
                    "ial.FallbackMode, ial.FallbackTrigger, al.IsMetricsSender, al.DeliveryTargetParentName" +
                    " FROM DeliveryPackage dp, ActivityLog al, InstallActivityLog ial " +
                    " WHERE dp.Id = ial.DeliveryPackageId" +
                            GetDeliveryTargetANDCriteria(deliveryTargets) +
                    "   AND al.ActivityType = " + SqlFormatter.FormatString(ActivityType.Install.ToString()) +
                    "   AND al.Id = ial.ActivityLogId" +
                    "   AND ial.AcknowledgedByUser = 0" +
                    ";";

            List<ActivityBase> activities = new List<ActivityBase>();

            try
            {
                GetInstallActivities(commandText, activities);
            }
            catch (Exception e)
            {
                sLogger.Error("Failed to get unacknowledged install activity.", e);
            }

            return activities;
        }

        /// <summary>
        /// Records the download job for a package, keeping one DownloadJob row per package: an
        /// existing row is overwritten with the new job id and start time, and a row is inserted
        /// only when none exists. jobId must be neither null nor empty.
        /// </summary>
        internal void StartDownloadJob(DeliveryPackage deliveryPackage, string jobId)
        {
            ParamValidator.CheckIsNotNull(deliveryPackage, "deliveryPackage");
            ParamValidator.CheckIsNotNullOrEmptyString(jobId, "jobId");

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, deliveryPackage.GetUniqueId());

                    DbCommand command = connection.CreateCommand();
                    // Resetting FinishDateTime to NULL makes IsDownloadJobStarted and
                    // GetDownloadJobsInProgress see the job as running again.
                    command.CommandText = "UPDATE DownloadJob SET " +
                                          "JobId = " +
                                          SqlFormatter.FormatString(jobId) +
                                          ", StartDateTime = " +
                                          SqlFormatter.FormatDateTime(DateTime.Now) +
                                          ", FinishDateTime = NULL" +
                                          " WHERE DeliveryPackageId = " + recordId + ";";

                    // Zero updated rows means this package never had a job, so a fresh row is
                    // added without a FinishDateTime.
                    if (mPersistenceHelper.ExecuteNonQuery(command) == 0)
                    {
                        command.CommandText = "INSERT INTO DownloadJob " +
                                              "(DeliveryPackageId, JobId, StartDateTime) " +
                                              "VALUES (" +
                                              recordId +
                                              "," +
                                              SqlFormatter.FormatString(jobId) +
                                              "," +
                                              SqlFormatter.FormatDateTime(DateTime.Now) +
                                              ");";

                        mPersistenceHelper.ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Reports the job id of the package's unfinished download job, if any. A row whose
        /// FinishDateTime is set does not count, so after FinishDownloadJob this returns false with
        /// jobId null.
        /// </summary>
        internal bool IsDownloadJobStarted(DeliveryPackage deliveryPackage, out string jobId)
        {
            ParamValidator.CheckIsNotNull(deliveryPackage, "deliveryPackage");

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, deliveryPackage.GetUniqueId());
                DbCommand command = connection.CreateCommand();
                // Only an unfinished job counts; the scalar is its JobId or null.
                command.CommandText = "SELECT JobId FROM DownloadJob " +
                                      "WHERE DeliveryPackageId = " +
                                      recordId +
                                      " AND FinishDateTime IS NULL;";

                object result = mPersistenceHelper.ExecuteScalar(command);

                if (result == null)
                {
                    jobId = null;
                    return false;
                }

                jobId = result.ToString();
                return true;
            }
        }

        /// <summary>
        /// Lists the job ids of all unfinished download jobs, or only of jobs whose package belongs
        /// to one of the targets. deliveryTargets may be null but not empty.
        /// </summary>
        internal string[] GetDownloadJobsInProgress(DeliveryTarget[] deliveryTargets)
        {
            if (deliveryTargets != null && deliveryTargets.Length == 0)
            {
                throw new ArgumentOutOfRangeException("deliveryTargets", "DeliveryTargets array can't be empty");
            }

            string commandText;

            if (deliveryTargets != null)
            {
                // GetDeliveryPackageIdWHEREClause returns a clause starting with WHERE for
                // non-null targets, which the following ' AND' relies on.
                commandText = "SELECT JobId " +
                          "FROM DownloadJob" +
                          this.GetDeliveryPackageIdWHEREClause(deliveryTargets) +
                          " AND FinishDateTime IS NULL;";
            }
            else
            {
                commandText = "SELECT JobId " +
                          "FROM DownloadJob WHERE FinishDateTime IS NULL;";
            }

            // The first column of each row holds the JobId, converted with ToString.
            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            string[] result = new string[rows.Count];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = rows[i][0].ToString();
            }

            return result;
        }

        internal string[] GetDownloadJobsInProgress()
        {
            return GetDownloadJobsInProgress(null);
        }

        /// <summary>
        /// Loads one download job by job id and converts its stored package XML for the given
        /// application. When no job has that id, indexing rows[0] throws
        /// ArgumentOutOfRangeException. FinishDateTime stays unset for an unfinished job.
        /// </summary>
        internal DownloadJob GetDownloadJobById(string jobId, string applicationId)
        {
            string commandText = "SELECT dp.Xml, dj.StartDateTime, dj.FinishDateTime, dj.JobId " +
                     " FROM DeliveryPackage dp, DownloadJob dj " +
                     " WHERE dp.Id = dj.DeliveryPackageId" +
                     "    AND dj.JobId = " + SqlFormatter.FormatString(jobId) + ";";

            List<object[]> rows = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            int xmlIndex = 0;
            int startDateTimeIndex = 1;
            int finishDateTimeIndex = 2;
            int jobIdIndex = 3;

            // Only the first matching row is used.
            object[] row = rows[0];

            DownloadJob result = new DownloadJob();
            DeliveryPackageData data = (DeliveryPackageData)XmlSerializer.FromXml(new DeliveryPackageData(), row[xmlIndex].ToString());
            // The package XML is converted for the caller's application id.
            result.DeliveryPackage = DataConverter.Convert(data, applicationId);
            result.StartDateTime = ((DateTime) row[startDateTimeIndex]).ToLocalTime();
            if (row[finishDateTimeIndex] != null)
            {
                result.FinishDateTime = ((DateTime) row[finishDateTimeIndex]).ToLocalTime();
            }
            result.JobId = row[jobIdIndex].ToString();

            return result;
        }

        /// <summary>
        /// Stamps the finish time on the package's unfinished job and returns true only when
        /// exactly one row changed; a job already finished, or no job, gives false, so a second
        /// call returns false.
        /// </summary>
        internal bool FinishDownloadJobForPackage(DeliveryPackage deliveryPackage, DateTime finishDateTime)
        {
            ParamValidator.CheckIsNotNull(deliveryPackage, "deliveryPackage");

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, deliveryPackage.GetUniqueId());

                DbCommand command = connection.CreateCommand();
                command.CommandText = "UPDATE DownloadJob SET " +
                                      "FinishDateTime = " +
                                      SqlFormatter.FormatDateTime(finishDateTime) +
                                      " WHERE DeliveryPackageId = " + recordId +
                                      " AND FinishDateTime IS NULL;";

                return (mPersistenceHelper.ExecuteNonQuery(command) == 1);
            }
        }

        /// <summary>
        /// Same as FinishDownloadJobForPackage but selects the job by its id; the FinishDateTime IS
        /// NULL condition makes a second call for the same id return false.
        /// </summary>
        internal bool FinishDownloadJob(string jobId, DateTime finishDateTime)
        {
            ParamValidator.CheckIsNotNull(jobId, "jobId");

            string commandText = "UPDATE DownloadJob SET " +
                                 "FinishDateTime = " +
                                 SqlFormatter.FormatDateTime(finishDateTime) +
                                 " WHERE JobId = " + SqlFormatter.FormatString(jobId) +
                                 " AND FinishDateTime IS NULL;";

            return (mPersistenceHelper.ExecuteNonQuery(commandText) == 1);
        }

        /// <summary>
        /// Stores the licence-agreement declined flag on the package row found by unique id. When
        /// the update does not change exactly one row it throws ArgumentNullException naming the
        /// package's internal name.
        /// </summary>
        internal void SetEndUserLicenseAgreementDeclined(DeliveryPackage deliveryPackage, bool declined)
        {
            ParamValidator.CheckIsNotNull(deliveryPackage, "deliveryPackage");

            // The row is found directly by UniqueId, without the Find lookup.
            string commandText = "UPDATE DeliveryPackage " +
                " SET EndUserLicenseAgreementDeclined = " + SqlFormatter.FormatBoolean(declined) +
                " WHERE UniqueId = " + SqlFormatter.FormatString(deliveryPackage.GetUniqueId()) + ";";

            int rowsAffected = mPersistenceHelper.ExecuteNonQuery(commandText);

            if (rowsAffected != 1)
            {
                throw new ArgumentNullException("deliveryPackage", "Failed to find " + deliveryPackage.InternalName);
            }
        }

        /// <summary>
        /// Reads the declined flag; a missing package row and a NULL column both read as not
        /// declined.
        /// </summary>
        internal bool IsEndUserLicenseAgreementDeclined(DeliveryPackage deliveryPackage)
        {
            ParamValidator.CheckIsNotNull(deliveryPackage, "deliveryPackage");

            string commandText = "SELECT EndUserLicenseAgreementDeclined FROM DeliveryPackage " +
                " WHERE UniqueId = " + SqlFormatter.FormatString(deliveryPackage.GetUniqueId()) + ";";

            object result = mPersistenceHelper.ExecuteNonTransactedScalar(commandText);

            // A non-null value is unboxed as bool.
            return (result != null && ((bool)result));
        }

        /// <summary>
        /// Marks an update package hidden by upserting its UpdatePackageUsage row with Hidden = 1,
        /// after which GetUpdates leaves it out. The UPDATE is tried first and the INSERT runs only
        /// when no usage row existed.
        /// </summary>
        internal void HideUpdate(UpdatePackage updatePackage)
        {
            ParamValidator.CheckIsNotNull(updatePackage, "updatePackage");

            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                string recordId = FindDeliveryPackageRecordIdByUniqueId(connection, updatePackage.GetUniqueId());

                DbCommand command = connection.CreateCommand();
                command.CommandText = "UPDATE UpdatePackageUsage SET Hidden = 1" +
                                      " WHERE DeliveryPackageId = " + recordId + ";";

                if (mPersistenceHelper.ExecuteNonQuery(command) == 0)
                {
                    command.CommandText = "INSERT INTO UpdatePackageUsage(DeliveryPackageId, Hidden) " +
                                          "VALUES (" + recordId + ",1);";

                    mPersistenceHelper.ExecuteNonQuery(command);
                }
            }
        }

        /// <summary>
        /// Clears Hidden on all usage rows, or on those of packages belonging to the given targets,
        /// so those updates show in GetUpdates again. deliveryTargets may be null but not empty.
        /// </summary>
        internal void UnhideAllUpdates(DeliveryTarget[] deliveryTargets)
        {
            if (deliveryTargets != null && deliveryTargets.Length == 0)
            {
                throw new ArgumentOutOfRangeException("deliveryTargets", "DeliveryTargets array can't be empty");
            }

            // Hidden is written as false through FormatBoolean, matching the false test in
            // GetUpdates.
            string commandText = "UPDATE UpdatePackageUsage SET Hidden = " + SqlFormatter.FormatBoolean(false) +
                          this.GetDeliveryPackageIdWHEREClause(deliveryTargets) + ";";

            mPersistenceHelper.ExecuteNonQuery(commandText);
        }

        internal void UnhideAllUpdates()
        {
            UnhideAllUpdates(null);
        }

        /// <summary>
        /// Returns true when any of the package's joined rows belongs to the given user and has
        /// WasRead set. Positions 2 and 3 are UserUniqueId and WasRead in the GetNotifications
        /// SELECT. The comparison is ordinal and case-sensitive, and NULL columns from the outer
        /// join never match.
        /// </summary>
        private static bool IsNotificationReadByUser(List<object[]> rows, string userUniqueId)
        {
            int userUniqueIdIndex = 2;
            int wasReadIndex = 3;

            foreach (object[] row in rows)
            {
                if (row[userUniqueIdIndex] != null && ((string)row[userUniqueIdIndex]).Equals(userUniqueId) && row[wasReadIndex] != null && ((bool)row[wasReadIndex]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Account name of the current Windows identity, stored as UserName in usage rows.
        /// </summary>
        private static string GetCurrentUserName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// Returns the same WindowsIdentity name as GetCurrentUserName; it is written to the
        /// UserFullName column.
        /// </summary>
        private static string GetCurrentUserFullName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// We need to call this method instead of directly referencing static variable, because static methods usually unit test and mock
        /// </summary>
        private string GetCurrentUserUniqueId()
        {
            // Owner is the security identifier of the token's owner, and its string form is what
            // per-user rows store as UserUniqueId; a mock value, when set, takes its place.
            if (mMockCurrentUserUniqueId == null)
            {
                return WindowsIdentity.GetCurrent().Owner.ToString();
            }
            return mMockCurrentUserUniqueId;
        }

        /// <summary>
        /// Passing null restores the real identity lookup; the value applies to this instance only.
        /// </summary>
        internal void SetMockCurrentUserUniqueId(string uniqueId)
        {
            mMockCurrentUserUniqueId = uniqueId;
        }

        /// <summary>
        /// Null input yields null, meaning no bound; any other text must match
        /// ISO_8601_DATE_TIME_FORMAT exactly or ParseExact throws FormatException. The null
        /// provider makes ParseExact use the current culture's format data.
        /// </summary>
        private static DateTime? ConvertToDateTime(string value)
        {
            if (value == null)
            {
                return null;
            }

            return DateTime.ParseExact(value, ISO_8601_DATE_TIME_FORMAT, null);
        }

        /// <summary>
        /// Turns an exception into base64 text of its binary-serialized form so it fits a string
        /// column; when serialization fails the failure is logged and null is returned, and
        /// SerializedError is then formatted from null.
        /// </summary>
        private static string GetSerializedError(Exception ex)
        {
            string result = null;

            try
            {
                using (MemoryStream mem = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(mem, ex);
                    // Base64 keeps the serialized bytes as plain text for the SerializedError
                    // column.
                    result = Convert.ToBase64String(mem.ToArray());
                }
            }
            catch (Exception e)
            {
                // The exception that failed to serialize is logged by its text; result stays null.
                sLogger.Error(String.Format(CultureInfo.InvariantCulture, "Failed to serialize '{0}'.", ex), e);
            }

            return result;
        }

        /// <summary>
        /// Reverses GetSerializedError: base64 text to bytes, then back to an Exception. Invalid
        /// base64, a type that cannot be restored, or an object that is not an Exception are all
        /// caught, logged with the input text, and returned as null.
        /// </summary>
        private static Exception GetDeserializedError(string s)
        {
            Exception result = null;

            try
            {
                // FromBase64String runs inside the try, so malformed text is handled by the same
                // catch.
                using (MemoryStream memory = new MemoryStream(Convert.FromBase64String(s)))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    result = (Exception)bf.Deserialize(memory);
                }
            }
            catch (Exception e)
            {
                sLogger.Error(String.Format(CultureInfo.InvariantCulture, "Failed to deserialize '{0}'.", s), e);
            }

            return result;
        }

        #endregion
    }
}
