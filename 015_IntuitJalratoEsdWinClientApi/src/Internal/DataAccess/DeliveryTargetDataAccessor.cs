using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess
{
    /// <summary>
    /// Register/Unregister delivery targets.
    /// </summary>
    internal class DeliveryTargetDataAccessor : DeliveryTargetBaseDataAccessor
    {
        /// <summary>
        /// Default value of register application author phase.
        /// </summary>
        private const int DEFAULT_APPLICATION_AUTHOR_PHASE = 0;

        /// <summary>
        /// Default value of register application test phase.
        /// </summary>
        private const int DEFAULT_APPLICATION_TEST_PHASE = 0;

        /// <summary>
        /// Default value of register application verified phase.
        /// </summary>
        private const int DEFAULT_APPLICATION_VERIFIED_PHASE = 0;

        /// <summary>
        /// Default value of register application live phase.
        /// </summary>
        private const int DEFAULT_APPLICATION_LIVE_PHASE = 1;

        /// <summary>
        /// Time of day format in the form "HHmm".
        /// </summary>
        private const string TIME_OF_DAY_FORMAT = "HHmm";

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static ApiLogger mLog = ApiLogger.GetInstance(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Constructs a DeliveryTargetDataAccessor instance.
        /// </summary>
        /// <param name="directory">The data directory.</param>
        internal DeliveryTargetDataAccessor(string directory)
            : base(directory)
        {
        }

        /// <summary>
        /// Finds the delivery target record ID, given an application ID.  Returns 
        /// null if not found.
        /// </summary>
        /// <param name="connection">The active database connection.</param>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>The delivery target record ID.</returns>
        private string FindDeliveryTargetRecordIdByApplicationId(DbConnection connection, string applicationId)
        {
            // Prepare database command
            DbCommand command = connection.CreateCommand();
            command.CommandText = "SELECT DeliveryTargetId FROM Application WHERE ApplicationId = " +
                                  SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            object result = mPersistenceHelper.ExecuteScalar(command);
            if (result == null)
                return null;
            else
                return result.ToString();
        }

        /// <summary>
        /// Registers a delivery target.
        /// </summary>
        /// <param name="applicationDescriptor">The application descriptor.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationDescriptor"/> is null.
        /// </exception>
        internal void RegisterDeliveryTarget(ApplicationDescriptor applicationDescriptor)
        {
            ParamValidator.CheckIsNotNull(applicationDescriptor, "applicationDescriptor");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Open transaction
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // Prepare database command
                    DbCommand command = connection.CreateCommand();

                    // Delete any stale delivery targets
                    command.CommandText = "DELETE FROM DeliveryTarget WHERE Domain = " +
                                          SqlFormatter.FormatString(applicationDescriptor.Domain) +
                                          " AND ParentName = '' AND Name = " +
                                          SqlFormatter.FormatString(applicationDescriptor.Name) +
                                          " AND Version = " +
                                          SqlFormatter.FormatString(applicationDescriptor.Version) +
                                          " AND Unregistered = 1;";
                    // Only rows already flagged Unregistered = 1 with the same domain, name and
                    // version are removed, so an earlier unregistration of this application does
                    // not leave a second row beside the new one. The empty ParentName restricts
                    // the delete to application rows, not component rows.
                    int rowsAffected = mPersistenceHelper.ExecuteNonQuery(command);

                    // Insert application row into the delivery target table
                    command.CommandText = "INSERT INTO DeliveryTarget (Domain, Name, DisplayName, ShortDisplayName, " +
                                          "Version, RegistrationDateTime, " +
                                          "AuthorPhase, TestPhase, VerifiedPhase, LivePhase) " +
                                          "VALUES (" +
                                          SqlFormatter.FormatString(applicationDescriptor.Domain) + "," +
                                          SqlFormatter.FormatString(applicationDescriptor.Name) + "," +
                                          SqlFormatter.FormatString(applicationDescriptor.DisplayName) + "," +
                                          SqlFormatter.FormatString(applicationDescriptor.ShortDisplayName) + "," +
                                          SqlFormatter.FormatString(applicationDescriptor.Version) + "," +
                                          SqlFormatter.FormatDateTime(DateTime.Now) + "," +
                                          DEFAULT_APPLICATION_AUTHOR_PHASE + "," +
                                          DEFAULT_APPLICATION_TEST_PHASE + "," +
                                          DEFAULT_APPLICATION_VERIFIED_PHASE + "," +
                                          DEFAULT_APPLICATION_LIVE_PHASE + ");";
                    mPersistenceHelper.ExecuteNonQuery(command);

                    // Find id of the application delivery target that was just inserted
                    command.CommandText = "SELECT @@IDENTITY;";
                    // The identity value from the DeliveryTarget insert just above becomes the
                    // foreign key of the Application row, so no other insert may run between the
                    // two.
                    object result = mPersistenceHelper.ExecuteScalar(command);

                    // Insert row into the application table
                    command.CommandText = "INSERT INTO Application (DeliveryTargetId, ApplicationId, " +
                                          "SharedDownloadsFeatureEnabled, " +
                                          "LastCheckForUpdatesReminder, LastUsedDateTime, " +
                                          "InactiveIfNotUsedDays, " +
                                          "InternetConnectionMethod, InstallLoggingMode, ServerLoggingMode) " +
                                          "VALUES (" +
                                          result.ToString() + "," +
                                          SqlFormatter.FormatString(applicationDescriptor.ApplicationId) + "," +
                                          SqlFormatter.FormatBoolean(
                                              applicationDescriptor.SharedDownloadsFeatureEnabled) + "," +
                                          SqlFormatter.FormatDateTime(DateTime.Now) + "," +
                                          SqlFormatter.FormatDateTime(DateTime.Now) + "," +
                                          applicationDescriptor.InactiveIfNotUsedDays + "," +
                                          SqlFormatter.FormatString(applicationDescriptor.InternetConnectionMethod.ToString()) + "," +
                                          SqlFormatter.FormatString(InstallLoggingMode.None.ToString()) + "," +
                                          SqlFormatter.FormatString(ServerLoggingMode.None.ToString()) +
                                          ");";
                    mPersistenceHelper.ExecuteNonQuery(command);

                    // Find id of the application that was just inserted
                    command.CommandText = "SELECT @@IDENTITY;";
                    // This is the numeric Application.Id, not the string ApplicationId; UXSettings
                    // and ReporterSettings rows are keyed by this number.
                    object applicationRecordId = mPersistenceHelper.ExecuteScalar(command);

                    // Insert row into the UI settings table
                    command.CommandText = "INSERT INTO UXSettings (ApplicationId) " +
                                          "VALUES (" + applicationRecordId.ToString() + ");";
                    // An empty UXSettings row is created now because SetUXSettings only updates
                    // and never inserts, so without it the settings written below would be lost.
                    mPersistenceHelper.ExecuteNonQuery(command);

                    // Insert row into the reporter settings table
                    command.CommandText = "INSERT INTO ReporterSettings (ApplicationId) " +
                                          "VALUES (" + applicationRecordId.ToString() + ");";
                    // An empty ReporterSettings row is created for the same reason, because
                    // SetReporterSettings only updates.
                    mPersistenceHelper.ExecuteNonQuery(command);

                    // Insert rows for each component (if any)
                    Collection<ComponentDescriptor> componentDescriptors = applicationDescriptor.Components;
                    // Each component gets its own DeliveryTarget row whose ParentName is the
                    // application name, which is how component rows are told apart from the
                    // application row with its empty ParentName. An empty collection adds no
                    // component rows.
                    foreach (ComponentDescriptor componentDescriptor in componentDescriptors)
                    {
                        AutomaticUpdateSetting? setting = componentDescriptor.AutomaticUpdateSetting;

                        // Delete any stale delivery targets
                        command.CommandText = "DELETE FROM DeliveryTarget WHERE Domain = " +
                                              SqlFormatter.FormatString(componentDescriptor.Domain) +
                                              " AND ParentName = " +
                                              SqlFormatter.FormatNonNullableString(applicationDescriptor.Name) +
                                              " AND Name = " +
                                              SqlFormatter.FormatString(componentDescriptor.Name) +
                                              " AND Version = " +
                                              SqlFormatter.FormatString(componentDescriptor.Version) +
                                              " AND Unregistered = 1;";
                        // The stale-row delete repeats per component, matched on the application
                        // name as parent, so re-registering a component after unregistration does
                        // not duplicate it.
                        rowsAffected = mPersistenceHelper.ExecuteNonQuery(command);

                        // Insert component row into the delivery target table
                        command.CommandText = "INSERT INTO DeliveryTarget (Domain, ParentName, Name, DisplayName, " +
                                              "ShortDisplayName, Version, RegistrationDateTime, " +
                                              "AuthorPhase, TestPhase, VerifiedPhase, LivePhase) " +
                                              "VALUES (" +
                                              SqlFormatter.FormatString(componentDescriptor.Domain) + "," +
                                              SqlFormatter.FormatNonNullableString(applicationDescriptor.Name) + "," +
                                              SqlFormatter.FormatString(componentDescriptor.Name) + "," +
                                              SqlFormatter.FormatString(componentDescriptor.DisplayName) + "," +
                                              SqlFormatter.FormatString(componentDescriptor.ShortDisplayName) + "," +
                                              SqlFormatter.FormatString(componentDescriptor.Version) + "," +
                                              SqlFormatter.FormatDateTime(DateTime.Now) + "," +
                                              DEFAULT_APPLICATION_AUTHOR_PHASE + "," +
                                              DEFAULT_APPLICATION_TEST_PHASE + "," +
                                              DEFAULT_APPLICATION_VERIFIED_PHASE + "," +
                                              DEFAULT_APPLICATION_LIVE_PHASE + ");";
                        mPersistenceHelper.ExecuteNonQuery(command);

                        // Find id of the component delivery target that was just inserted
                        command.CommandText = "SELECT @@IDENTITY;";
                        result = mPersistenceHelper.ExecuteScalar(command);

                        // Insert row into the component table
                        command.CommandText = "INSERT INTO Component (DeliveryTargetId, ApplicationId, " +
                                              "ComponentId, Enabled, AutomaticUpdateSetting) " +
                                              "VALUES (" +
                                              result.ToString() + "," +
                                              SqlFormatter.FormatString(applicationDescriptor.ApplicationId) + "," +
                                              SqlFormatter.FormatString(componentDescriptor.GetComponentId()) + "," +
                                              SqlFormatter.FormatBoolean(componentDescriptor.GetEnabled()) + "," +
                                              SqlFormatter.FormatString(
                                                  setting.HasValue ? setting.ToString() : null) + ");";
                        mPersistenceHelper.ExecuteNonQuery(command);
                    }
                }
            }

            // These calls run after the registration connection is disposed and each opens its own
            // connection. ReporterSettings must be non-null because SetReporterSettings rejects
            // null, while a null UXSettings is replaced with defaults.
            SetReporterSettings(applicationDescriptor.ApplicationId, applicationDescriptor.ReporterSettings);
            SetUXSettings(applicationDescriptor.ApplicationId, applicationDescriptor.UXSettings);
        }

        /// <summary>
        /// Re-registers a delivery target that has changed.
        /// </summary>
        /// <param name="applicationDescriptor">The application descriptor.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationDescriptor"/> is null.
        /// </exception>
        internal void ReregisterDeliveryTarget(ApplicationDescriptor applicationDescriptor)
        {
            ParamValidator.CheckIsNotNull(applicationDescriptor, "applicationDescriptor");

            String applicationId = applicationDescriptor.ApplicationId;

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Open transaction
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // Find delivery target record ID
                    String result = FindDeliveryTargetRecordIdByApplicationId(connection, applicationId);

                    // Prepare database command
                    DbCommand command = connection.CreateCommand();

                    // Update application row in the delivery target table
                    command.CommandText = "UPDATE DeliveryTarget SET Domain = " +
                                          SqlFormatter.FormatString(applicationDescriptor.Domain) +
                                          ", Name = " + SqlFormatter.FormatString(applicationDescriptor.Name) +
                                          ", DisplayName = " +
                                          SqlFormatter.FormatString(applicationDescriptor.DisplayName) +
                                          ", ShortDisplayName = " +
                                          SqlFormatter.FormatString(applicationDescriptor.ShortDisplayName) +
                                          ", Version = " +
                                          SqlFormatter.FormatString(applicationDescriptor.Version) +
                                          " WHERE Id = " + result + ";";
                    mPersistenceHelper.ExecuteNonQuery(command);

                    // Update row into the application table
                    command.CommandText = "UPDATE Application SET " +
                                          "SharedDownloadsFeatureEnabled = " +
                                          SqlFormatter.FormatBoolean(
                                              applicationDescriptor.SharedDownloadsFeatureEnabled) + ", " +
                                          "InactiveIfNotUsedDays = " + applicationDescriptor.InactiveIfNotUsedDays + ", " +
                                          "InternetConnectionMethod = " + SqlFormatter.FormatString(applicationDescriptor.InternetConnectionMethod.ToString()) + 
                                          " WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + 
                                          ";";
                    mPersistenceHelper.ExecuteNonQuery(command);

                    // Update rows for each new or existing component (if any)
                    Collection<ComponentDescriptor> newComponentDescriptors = applicationDescriptor.Components;
                    // The old components are read before any delete or insert below. Only rows
                    // with Unregistered = 0 are returned, so components already unregistered count
                    // as absent here.
                    Collection<ComponentDescriptor> oldComponentDescriptors = GetRegisteredComponents(applicationId);

                    // Delete rows for each removed component (if any)
                    foreach (ComponentDescriptor oldComponentDescriptor in oldComponentDescriptors)
                    {
                        // Search for component ID in new descriptor
                        bool found = false;
                        // Components are matched only by component id, so a changed name or
                        // version on the same id counts as an update, not a removal.
                        foreach (ComponentDescriptor newComponentDescriptor in newComponentDescriptors)
                            if (oldComponentDescriptor.GetComponentId().Equals(newComponentDescriptor.GetComponentId()))
                            {
                                found = true;
                                break;
                            }

                        // Delete it if not found
                        if (!found)
                        {
                            command.CommandText = "SELECT DeliveryTargetId FROM Component " +
                                                  "WHERE ApplicationId = " +
                                                  SqlFormatter.FormatString(applicationId) +
                                                  " AND ComponentId = " +
                                                  SqlFormatter.FormatString(oldComponentDescriptor.GetComponentId()) +
                                                  ";";
                            object deliveryTargetId = mPersistenceHelper.ExecuteScalar(command);
                            // Removed components have their DeliveryTarget row deleted outright,
                            // unlike UnregisterDeliveryTarget, which only sets the Unregistered
                            // flag.
                            command.CommandText = "DELETE FROM DeliveryTarget WHERE Id = " + deliveryTargetId.ToString() +
                                                  ";";
                            mPersistenceHelper.ExecuteNonQuery(command);
                        }
                    }

                    // Update or insert rows for each new or existing component (if any)
                    foreach (ComponentDescriptor newComponentDescriptor in newComponentDescriptors)
                    {
                        // Search for component ID in old descriptor
                        bool found = false;
                        // An id present in both the old and new lists updates the existing row in
                        // place, which keeps its DeliveryTarget Id and RegistrationDateTime.
                        foreach (ComponentDescriptor oldComponentDescriptor in oldComponentDescriptors)
                            if (newComponentDescriptor.GetComponentId().Equals(oldComponentDescriptor.GetComponentId()))
                            {
                                // Update DeliveryTarget table
                                command.CommandText = "SELECT DeliveryTargetId FROM Component " +
                                                      "WHERE ApplicationId = " +
                                                      SqlFormatter.FormatString(applicationId) +
                                                      " AND ComponentId = " +
                                                      SqlFormatter.FormatString(
                                                          newComponentDescriptor.GetComponentId()) + ";";
                                object deliveryTargetId = mPersistenceHelper.ExecuteScalar(command);
                                command.CommandText = "UPDATE DeliveryTarget SET Domain = " +
                                                      SqlFormatter.FormatString(newComponentDescriptor.Domain) +
                                                      ", ParentName = " +
                                                      SqlFormatter.FormatNonNullableString(
                                                          applicationDescriptor.Name) +
                                                      ", Name = " +
                                                      SqlFormatter.FormatString(newComponentDescriptor.Name) +
                                                      ", DisplayName = " +
                                                      SqlFormatter.FormatString(newComponentDescriptor.DisplayName) +
                                                      ", ShortDisplayName = " +
                                                      SqlFormatter.FormatString(newComponentDescriptor.ShortDisplayName)
                                                      +
                                                      ", Version = " +
                                                      SqlFormatter.FormatString(newComponentDescriptor.Version) +
                                                      " WHERE Id = " + deliveryTargetId.ToString() + ";";
                                mPersistenceHelper.ExecuteNonQuery(command);

                                // Update Component table
                                AutomaticUpdateSetting? setting = newComponentDescriptor.AutomaticUpdateSetting;
                                command.CommandText = "UPDATE Component SET Enabled = " +
                                                      SqlFormatter.FormatBoolean(newComponentDescriptor.GetEnabled()) +
                                                      ", AutomaticUpdateSetting = " +
                                                      SqlFormatter.FormatString(
                                                          setting.HasValue ? setting.ToString() : null) + " " +
                                                      "WHERE ApplicationId = " +
                                                      SqlFormatter.FormatString(applicationId) +
                                                      " AND ComponentId = " +
                                                      SqlFormatter.FormatString(
                                                          newComponentDescriptor.GetComponentId()) + ";";
                                mPersistenceHelper.ExecuteNonQuery(command);

                                found = true;
                                break;
                            }

                        // If no component ID existing in old descriptor, then insert
                        if (!found)
                        {
                            // An id that is only in the new descriptor is inserted with the same
                            // default phases that RegisterDeliveryTarget uses.
                            AutomaticUpdateSetting? setting = newComponentDescriptor.AutomaticUpdateSetting;

                            // Insert component row into the delivery target table
                            command.CommandText = "INSERT INTO DeliveryTarget (Domain, ParentName, Name, " +
                                                  "DisplayName, ShortDisplayName, Version, RegistrationDateTime, " +
                                                  "AuthorPhase, TestPhase, VerifiedPhase, LivePhase) " +
                                                  "VALUES (" +
                                                  SqlFormatter.FormatString(newComponentDescriptor.Domain) + "," +
                                                  SqlFormatter.FormatNonNullableString(applicationDescriptor.Name) +
                                                  "," +
                                                  SqlFormatter.FormatString(newComponentDescriptor.Name) + "," +
                                                  SqlFormatter.FormatString(newComponentDescriptor.DisplayName) + "," +
                                                  SqlFormatter.FormatString(newComponentDescriptor.ShortDisplayName) +
                                                  "," +
                                                  SqlFormatter.FormatString(newComponentDescriptor.Version) + "," +
                                                  SqlFormatter.FormatDateTime(DateTime.Now) + "," +
                                                  DEFAULT_APPLICATION_AUTHOR_PHASE + "," +
                                                  DEFAULT_APPLICATION_TEST_PHASE + "," +
                                                  DEFAULT_APPLICATION_VERIFIED_PHASE + "," +
                                                  DEFAULT_APPLICATION_LIVE_PHASE + ");";
                            mPersistenceHelper.ExecuteNonQuery(command);

                            // Find id of the component delivery target that was just inserted
                            command.CommandText = "SELECT @@IDENTITY;";
                            // This identity value must be read right after the DeliveryTarget
                            // insert so the Component row points at the row just created.
                            object deliveryTargetId = mPersistenceHelper.ExecuteScalar(command);

                            // Insert row into the component table
                            command.CommandText = "INSERT INTO Component (DeliveryTargetId, ApplicationId, " +
                                                  "ComponentId, Enabled, AutomaticUpdateSetting) " +
                                                  "VALUES (" +
                                                  deliveryTargetId.ToString() + "," +
                                                  SqlFormatter.FormatString(applicationId) + "," +
                                                  SqlFormatter.FormatString(newComponentDescriptor.GetComponentId()) +
                                                  "," +
                                                  SqlFormatter.FormatBoolean(newComponentDescriptor.GetEnabled()) +
                                                  "," +
                                                  SqlFormatter.FormatString(
                                                      setting.HasValue ? setting.ToString() : null) +
                                                  ");";
                            mPersistenceHelper.ExecuteNonQuery(command);
                        }
                    }
                }
            }

            SetReporterSettings(applicationDescriptor.ApplicationId, applicationDescriptor.ReporterSettings);
            SetUXSettings(applicationDescriptor.ApplicationId, applicationDescriptor.UXSettings);
        }

        /// <summary>
        /// Deletes application and component delivery target records.  Rows are marked
        /// "unregistered" but retained so that download history lookups can still find rows.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void UnregisterDeliveryTarget(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Open transaction
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // Find delivery target record ID
                    String result = FindDeliveryTargetRecordIdByApplicationId(connection, applicationId);
                    // An unknown application id returns without changing anything, so repeated
                    // unregistration has no effect.
                    if (result == null)
                        return;

                    // Prepare database command
                    DbCommand command = connection.CreateCommand();

                    // Update delivery target record of the application
                    command.CommandText = "UPDATE DeliveryTarget SET Unregistered = 1 WHERE Id = " + result + ";";
                    mPersistenceHelper.ExecuteNonQuery(command);

                    // Update unregistered flag on any components with this application
                    // as the parent, if any.
                    command.CommandText = "SELECT DeliveryTargetId FROM Component " + 
                                          "WHERE ApplicationId = " +
                                          SqlFormatter.FormatString(applicationId) + ";";
                    // All component DeliveryTarget ids of the application are gathered so that a
                    // single UPDATE ... IN statement can flag them. For example, ids 4 and 9 give
                    // "Id IN (4,9)".
                    List<object[]> readerResults = mPersistenceHelper.ExecuteReader(command);
                    String[] componentIds = new String[readerResults.Count];
                    for (int i = 0; i < readerResults.Count; i++)
                        componentIds[i] = readerResults[i][0].ToString();
                    // An application without components has nothing to flag, and this check avoids
                    // building an empty IN list.
                    if (componentIds.Length > 0)
                    {
                        command.CommandText = "UPDATE DeliveryTarget SET Unregistered = 1 WHERE Id IN (" +
                                              String.Join(",", componentIds) + ")" +
                                              ";";
                        int rowsAffected = mPersistenceHelper.ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters a component at runtime.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> are null or the
        ///     empty string.
        /// </exception>
        internal void UnregisterDeliveryTarget(String applicationId, String componentId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Find delivery target
                command.CommandText = "SELECT DeliveryTargetId FROM Component WHERE " +
                                      "ApplicationId = " + SqlFormatter.FormatString(applicationId) +
                                      " AND ComponentId = " + SqlFormatter.FormatString(componentId) + ";";
                // A component id that is not known returns silently. Only the component row is
                // flagged, and the parent application stays registered.
                object result = mPersistenceHelper.ExecuteScalar(command);
                if (result == null)
                    return;

                // Update delivery target record
                command.CommandText = "UPDATE DeliveryTarget SET Unregistered = 1 WHERE Id = " + result.ToString() + ";";
                mPersistenceHelper.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Helper that informs client whether an application is registered.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     True if the application is registered; otherwise false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or empty string.
        /// </exception>
        internal bool IsDeliveryTargetRegistered(String applicationId)
        {
            // Argument validation runs before the store check, so a null or empty id throws even
            // when no store exists.
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // First check if persistent store exists or not
            if (ApplicationPersistenceManager.Instance.PersistentStoreExists(mDirectory) == false)
                return false;

            // Prepare database non-transacted read
            string commandText =
                "SELECT a.ApplicationId FROM DeliveryTarget AS dt, Application AS a WHERE " +
                "dt.Id = a.DeliveryTargetId AND a.ApplicationId = " + SqlFormatter.FormatString(applicationId) + " " +
                "AND dt.Unregistered = 0;";

            // Perform non-transacted read
            return mPersistenceHelper.ExecuteNonTransactedScalar(commandText) != null;
        }

        /// <summary>
        /// Helper that informs client whether a component is registered.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <returns>
        ///     True if the component is registered; otherwise false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> are null or
        ///     empty string.
        /// </exception>
        internal bool IsDeliveryTargetRegistered(String applicationId, String componentId)
        {
            // When the store does not exist yet, this reports false instead of opening a database.
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // First check if persistent store exists or not
            if (ApplicationPersistenceManager.Instance.PersistentStoreExists(mDirectory) == false)
                return false;

            // Prepare database non-transacted read
            string commandText =
                "SELECT c.ApplicationId FROM DeliveryTarget AS dt, Component AS c WHERE " +
                "dt.Id = c.DeliveryTargetId AND c.ApplicationId = " + SqlFormatter.FormatString(applicationId) + " " +
                "AND c.ComponentId = " + SqlFormatter.FormatString(componentId) + " " +
                "AND dt.Unregistered = 0;";

            // Perform non-transacted read
            return mPersistenceHelper.ExecuteNonTransactedScalar(commandText) != null;
        }

        /// <summary>
        /// Helper that obtains the registered applications.
        /// </summary>
        /// <returns>
        ///     The registered applciations.
        /// </returns>
        internal ApplicationDescriptor[] GetRegisteredApplications()
        {
            // Prepare database non-transacted read
            string commandText =
                "SELECT dt.Domain, dt.Name, dt.DisplayName, dt.ShortDisplayName, " +
                "dt.Version, a.ApplicationId, a.SharedDownloadsFeatureEnabled, " +
                "a.InactiveIfNotUsedDays, a.InternetConnectionMethod " +
                "FROM DeliveryTarget AS dt, Application AS a " +
                "WHERE dt.Id = a.DeliveryTargetId AND dt.Unregistered = 0;";

            // Perform non-transacted read
            List<object[]> readerResults = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            // Compute result
            ApplicationDescriptor[] result = new ApplicationDescriptor[readerResults.Count];
            for (int i = 0; i < readerResults.Count; i++)
            {
                String domain = readerResults[i][0].ToString();
                String name = readerResults[i][1].ToString();
                String displayName = readerResults[i][2].ToString();
                // ShortDisplayName is the only nullable text column read here, so it is the only
                // one checked before ToString.
                String shortDisplayName = null;
                if (readerResults[i][3] != null)
                    shortDisplayName = readerResults[i][3].ToString();
                String version = readerResults[i][4].ToString();
                String applicationId = readerResults[i][5].ToString();
                bool sharedDownloadsFeatureEnabled = Convert.ToBoolean(readerResults[i][6], CultureInfo.InvariantCulture);

                ReporterSettingsDescriptor reporterSettings = GetReporterSettings(applicationId);

                ApplicationDescriptor current = new ApplicationDescriptor();
                current.Initialize(applicationId, domain, name, displayName, shortDisplayName, version, reporterSettings);
                // The InactiveIfNotUsedDays column must come back as an int, because it is unboxed
                // directly.
                current.SetInactiveIfNotUsedDays((int) readerResults[i][7]);
                // When InternetConnectionMethod is NULL, the descriptor keeps its own default.
                // Parsing ignores case.
                if (readerResults[i][8] != null)
                {
                    current.SetInternetConnectionMethod((InternetConnectionMethod)System.Enum.Parse(typeof(InternetConnectionMethod), readerResults[i][8].ToString(), true));
                }
                current.SetSharedDownloadsFeatureEnabled(sharedDownloadsFeatureEnabled);
                // Each application triggers further queries for its components and UI settings,
                // and GetReporterSettings above adds one more.
                current.SetComponents(GetRegisteredComponents(applicationId));
                current.SetUXSettings(GetUXSettings(applicationId));
                result[i] = current;
            }

            // Return result
            return result;
        }

        /// <summary>
        /// Helper that obtains the registered components, given the parent application
        /// identifier.
        /// </summary>
        /// <param name="applicationId">The parent application identifier.</param>
        /// <returns>
        ///     The registered components.
        /// </returns>
        private Collection<ComponentDescriptor> GetRegisteredComponents(string applicationId)
        {
            // Prepare database non-transacted read
            string commandText =
                "SELECT dt.Domain, dt.ParentName, dt.Name, dt.DisplayName, " +
                "dt.ShortDisplayName, dt.Version, " +
                "c.ComponentId, " +
                "c.Enabled, c.AutomaticUpdateSetting " +
                "FROM DeliveryTarget AS dt, Component AS c " +
                "WHERE dt.Id = c.DeliveryTargetId AND dt.Unregistered = 0 " +
                "AND c.ApplicationId = " + SqlFormatter.FormatString(applicationId);

            // Perform non-transacted read
            List<object[]> readerResults = mPersistenceHelper.ExecuteNonTransactedReader(commandText);

            // Compute result
            Collection<ComponentDescriptor> result = new Collection<ComponentDescriptor>();
            for (int i = 0; i < readerResults.Count; i++)
            {
                String domain = readerResults[i][0].ToString();
                String parentName = readerResults[i][1].ToString();
                String name = readerResults[i][2].ToString();
                String displayName = readerResults[i][3].ToString();
                String shortDisplayName = null;
                if (readerResults[i][4] != null)
                    shortDisplayName = readerResults[i][4].ToString();
                String version = readerResults[i][5].ToString();
                String componentId = readerResults[i][6].ToString();

                ComponentDescriptor descriptor = new ComponentDescriptor(componentId, domain, name, displayName, version);
                // ParentName holds the application name that was written when the component was
                // registered.
                descriptor.ParentName = parentName;
                descriptor.SetEnabled((bool) readerResults[i][7]);
                // A NULL setting leaves the component without an automatic update setting, which
                // matches what registration writes for a missing value.
                if (readerResults[i][8] != null)
                    descriptor.SetAutomaticUpdateSetting(
                        (AutomaticUpdateSetting)
                        Enum.Parse(typeof (AutomaticUpdateSetting), readerResults[i][8].ToString(), true));

                result.Add(descriptor);
            }

            // Return result
            return result;
        }

        /// <summary>
        /// Helper that informs client whether deliveries are supported for a given phase.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="phase">The phase.</param>
        /// <returns>
        ///     True if phase is supported; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal bool IsPhaseSupported(string applicationId, DeliveryPackagePublishingPhase phase)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Build phase column name string
            string phaseColumnName = phase + "Phase";

            // Prepare database non-transacted read
            string commandText =
                "SELECT dt." + phaseColumnName + " FROM DeliveryTarget AS dt, Application AS a " +
                "WHERE dt.Id = a.DeliveryTargetId AND a.ApplicationId = " +
                SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            return (bool) mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
        }

        /// <summary>
        /// Helper that informs client whether a component has been registered for updates
        /// for a given phase.
        /// </summary>
        /// <param name="applicationId">The application Id.</param>
        /// <param name="componentId">The component Id.</param>
        /// <param name="phase">The phase.</param>
        /// <returns>
        ///     True if update is found; otherwise false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> are null or
        ///     empty.
        /// </exception>
        internal bool IsPhaseSupported(string applicationId, string componentId, DeliveryPackagePublishingPhase phase)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Build phase column name string
            string phaseColumnName = phase + "Phase";

            // Prepare database non-transacted read
            string commandText =
                "SELECT dt." + phaseColumnName + " " +
                "FROM DeliveryTarget AS dt, Component AS c " +
                "WHERE dt.Id = c.DeliveryTargetId AND " + 
                "dt.Unregistered = 0 AND " + 
                "c.ComponentId = " + SqlFormatter.FormatString(componentId) + " AND " +
                "c.ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            object scalar = mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
            // Null means no registered row matched, either because the component is unknown or
            // because its row has Unregistered = 1.
            if (scalar == null)
                throw new ComponentNotRegisteredException(applicationId, componentId);
            else
                return (bool) scalar;
        }

        /// <summary>
        /// Sets if deliveries are supported for a given phase.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="phase">The phase.</param>
        /// <param name="supported">True if deliveries are supported; otherwise, false.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetPhaseSupported(string applicationId, DeliveryPackagePublishingPhase phase, bool supported)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Get delivery target id
                command.CommandText = "SELECT DeliveryTargetId FROM Application " +
                                      "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

                // Execute command
                object deliveryTargetRecordId = mPersistenceHelper.ExecuteScalar(command);

                // Update command
                string phaseName = phase + "Phase";
                // The column name is built from the enum name. For example, phase Live gives
                // "LivePhase", so enum names must keep matching the AuthorPhase, TestPhase,
                // VerifiedPhase and LivePhase columns.
                command.CommandText = "UPDATE DeliveryTarget SET " + phaseName +
                                      " = " + SqlFormatter.FormatBoolean(supported) +
                                      " WHERE Id = " + deliveryTargetRecordId.ToString() + ";";

                // Execute command
                mPersistenceHelper.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Sets if delivery of a component is supported for a given phase.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <param name="phase">The phase.</param>
        /// <param name="supported">True if deliveries are supported; otherwise, false.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> is null
        ///     or the empty string.
        /// </exception>
        internal void SetPhaseSupported(string applicationId, String componentId,
                                        DeliveryPackagePublishingPhase phase, bool supported)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Open transaction
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // Prepare database command
                    DbCommand command = connection.CreateCommand();

                    // Get delivery target row id
                    command.CommandText = "SELECT DeliveryTargetId FROM Component " +
                          "WHERE ComponentId = " + SqlFormatter.FormatString(componentId) + " " +
                          "AND ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";
                    object deliveryTargetRecordId = mPersistenceHelper.ExecuteScalar(command);

                    // Update command
                    string phaseName = phase + "Phase";
                    // The Unregistered = 0 filter leaves unregistered rows unchanged, and the zero
                    // row count that results is reported below as not registered.
                    command.CommandText = "UPDATE DeliveryTarget SET " + phaseName +
                                          " = " + SqlFormatter.FormatBoolean(supported) +
                                          " WHERE Unregistered = 0 AND" +
                                          " Id = " + deliveryTargetRecordId.ToString() + ";";

                    // Execute command
                    int rowsAffected = mPersistenceHelper.ExecuteNonQuery(command);
                    // Zero rows affected means the component's row is unregistered.
                    if (rowsAffected <= 0)
                        throw new ComponentNotRegisteredException(applicationId, componentId);
                }
            }
        }

        /// <summary>
        /// Gets the last date and time the server was checked for updates for a given component.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <returns>
        ///     The last date and time the sever was checked for updates.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> is null
        ///     or the empty string.
        /// </exception>
        internal DateTime? GetLastServerCheck(string applicationId, string componentId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Find id of delivery target containing the component ID and application ID
                command.CommandText = "SELECT DeliveryTargetId FROM Component " +
                                      "WHERE ComponentId = " + SqlFormatter.FormatString(componentId) + " " +
                                      "AND ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";
                object deliveryTargetRecordId = mPersistenceHelper.ExecuteScalar(command);

                // Find row corresponding to the relevant delivery target
                command.CommandText = "SELECT LastServerCheck, Id FROM DeliveryTarget " +
                                      "WHERE Unregistered = 0 AND Id = " + deliveryTargetRecordId.ToString() + ";";

                // Execute command
                List<object[]> readerResults = mPersistenceHelper.ExecuteReader(command);
                // No row means the component's row is flagged as unregistered.
                if (readerResults.Count == 0)
                    throw new ComponentNotRegisteredException(applicationId, componentId);
                object[] row = readerResults[0];
                const int LAST_SERVER_CHECK_COL_INDEX = 0;
                // NULL means the server has never been checked for this component.
                if (row[LAST_SERVER_CHECK_COL_INDEX] != null)
                {
                    DateTime lastServerCheck = (DateTime)row[LAST_SERVER_CHECK_COL_INDEX];
                    // The stored value is returned converted by ToLocalTime.
                    return lastServerCheck.ToLocalTime();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Sets the last date and time the server was checked for updates for a given component.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <param name="lastServerCheck">The last time the server was checked.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> is null
        ///     or the empty string.
        /// </exception>
        internal void SetLastServerCheck(string applicationId, string componentId, DateTime lastServerCheck)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Find id of delivery target containing the component ID and application ID
                command.CommandText = "SELECT DeliveryTargetId FROM Component " +
                                      "WHERE ComponentId = " + SqlFormatter.FormatString(componentId) + " " +
                                      "AND ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";
                object deliveryTargetRecordId = mPersistenceHelper.ExecuteScalar(command);

                // Form command
                command.CommandText = "UPDATE DeliveryTarget SET " +
                                      "LastServerCheck = " + SqlFormatter.FormatDateTime(lastServerCheck) + " " +
                                      "WHERE Unregistered = 0 AND Id = " + deliveryTargetRecordId.ToString() + ";";

                // Execute command
                int rowsAffected = mPersistenceHelper.ExecuteNonQuery(command);
                if (rowsAffected <= 0)
                    throw new ComponentNotRegisteredException(applicationId, componentId);
            }
        }

        /// <summary>
        /// Informs client if the automatic update setting has been set for an application.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     True if the setting has been set; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal bool IsAutomaticUpdateSettingSet(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT AutomaticUpdateSetting FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            return mPersistenceHelper.ExecuteNonTransactedScalar(commandText) != null;
        }

        /// <summary>
        /// Obtains the automatic update setting of an application.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     The setting.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal AutomaticUpdateSetting GetAutomaticUpdateSetting(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT AutomaticUpdateSetting FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            object scalarResult = mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
            // A NULL value is also what IsAutomaticUpdateSettingSet reports as not set. Parsing is
            // case-insensitive on the stored enum name.
            if (scalarResult != null)
            {
                return (AutomaticUpdateSetting)
                       Enum.Parse(typeof(AutomaticUpdateSetting), (string)scalarResult, true);
            }
            else
            {
                // An application without a stored setting is reported as Disabled rather than
                // null.
                return AutomaticUpdateSetting.Disabled;
            }
        }

        /// <summary>
        /// Obtains the automatic update setting of a component.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <returns>
        ///     The setting or null if one isn't set.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> is null
        ///     or the empty string.
        /// </exception>
        internal AutomaticUpdateSetting? GetAutomaticUpdateSetting(String applicationId, String componentId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Verify requested component is registered
            if (IsDeliveryTargetRegistered(applicationId, componentId) == false)
                throw new ComponentNotRegisteredException(applicationId, componentId);

            // Prepare database non-transacted read
            string commandText = "SELECT AutomaticUpdateSetting FROM Component " +
                                 "WHERE ComponentId = " + SqlFormatter.FormatString(componentId) + " " +
                                 "AND ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            object scalarResult = mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
            if (scalarResult != null)
            {
                return (AutomaticUpdateSetting)
                       Enum.Parse(typeof(AutomaticUpdateSetting), (string)scalarResult, true);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Changes the automatic update setting of an application.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="setting">The setting.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetAutomaticUpdateSetting(String applicationId, AutomaticUpdateSetting setting)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application " +
                             "SET AutomaticUpdateSetting = " + SqlFormatter.FormatString(setting.ToString()) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Changes the automatic update setting of a component.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <param name="setting">The setting or null to delete sting.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> is null
        ///     or the empty string.
        /// </exception>
        internal void SetAutomaticUpdateSetting(String applicationId, String componentId, AutomaticUpdateSetting? setting)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Verify requested component is registered
            if (IsDeliveryTargetRegistered(applicationId, componentId) == false)
                throw new ComponentNotRegisteredException(applicationId, componentId);

            // Form command
            string tmpSetting = null;
            // A null setting writes NULL, which clears the component's value.
            if (setting.HasValue)
                tmpSetting = setting.Value.ToString();
            string command =
                "UPDATE Component " +
                " SET AutomaticUpdateSetting = " + SqlFormatter.FormatString(tmpSetting) +
                " WHERE ComponentId = " + SqlFormatter.FormatString(componentId) +
                " AND ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Gets the automatic update install schedule.
        /// </summary>
        /// <param name="applicationId">The application identifier.</param>
        /// <returns>
        ///     The schedule or null if not set.
        /// </returns>
        internal InstallSchedule GetAutomaticUpdateSchedule(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT TimeOfDay, Monday, Tuesday, Wednesday, " +
                                 "Thursday, Friday, Saturday, Sunday FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            object[] row = mPersistenceHelper.ExecuteNonTransactedReader(commandText)[0];
            // A NULL TimeOfDay means no schedule was ever stored, and the day columns are then
            // ignored.
            if (row[0] != null)
            {
                // Parse result
                DateTime timeOfDay = DateTime.ParseExact((string)row[0], TIME_OF_DAY_FORMAT,
                                                         new CultureInfo("en-US"));
                // Each true day column contributes its flag. For example, Monday and Friday true
                // give DaysOfWeek.Monday | DaysOfWeek.Friday, and all false give 0.
                DaysOfWeek daysOfWeek = (((bool) row[1]) ? DaysOfWeek.Monday : 0) |
                                        (((bool) row[2]) ? DaysOfWeek.Tuesday : 0) |
                                        (((bool) row[3]) ? DaysOfWeek.Wednesday : 0) |
                                        (((bool) row[4]) ? DaysOfWeek.Thursday : 0) |
                                        (((bool) row[5]) ? DaysOfWeek.Friday : 0) |
                                        (((bool) row[6]) ? DaysOfWeek.Saturday : 0) |
                                        (((bool) row[7]) ? DaysOfWeek.Sunday : 0);

                // Return result
                return new InstallSchedule(timeOfDay, daysOfWeek);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the automatic update schedule.
        /// </summary>
        /// <param name="applicationId">The application identifier.</param>
        /// <param name="schedule">The schedule.</param>
        internal void SetAutomaticUpdateSchedule(String applicationId, InstallSchedule schedule)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNull((object) schedule, "schedule");

            // Format command
            string command = "UPDATE Application " +
                             " SET TimeOfDay = " +
                             SqlFormatter.FormatString(
                                 schedule.TimeOfDay.ToString(TIME_OF_DAY_FORMAT, DateTimeFormatInfo.InvariantInfo)) + "," +
                             "   Monday = " +
                             SqlFormatter.FormatBoolean((schedule.DaysOfWeek & DaysOfWeek.Monday) ==
                                                        DaysOfWeek.Monday) + "," + 
                             "   Tuesday = " +
                             SqlFormatter.FormatBoolean((schedule.DaysOfWeek & DaysOfWeek.Tuesday) ==
                                                        DaysOfWeek.Tuesday) + "," + 
                             "   Wednesday = " +
                             SqlFormatter.FormatBoolean((schedule.DaysOfWeek & DaysOfWeek.Wednesday) ==
                                                        DaysOfWeek.Wednesday) + "," + 
                             "   Thursday = " +
                             SqlFormatter.FormatBoolean((schedule.DaysOfWeek & DaysOfWeek.Thursday) ==
                                                        DaysOfWeek.Thursday) + "," + 
                             "   Friday = " +
                             SqlFormatter.FormatBoolean((schedule.DaysOfWeek & DaysOfWeek.Friday) ==
                                                        DaysOfWeek.Friday) + "," + 
                             "   Saturday = " +
                             SqlFormatter.FormatBoolean((schedule.DaysOfWeek & DaysOfWeek.Saturday) ==
                                                        DaysOfWeek.Saturday) + "," + 
                             "   Sunday = " +
                             SqlFormatter.FormatBoolean((schedule.DaysOfWeek & DaysOfWeek.Sunday) ==
                                                        DaysOfWeek.Sunday) + 
                             " WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Gets the message server.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     The message server.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal string GetMessageServer(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT MessageServer FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            return (string) mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
        }

        /// <summary>
        /// Sets the message server.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="messageServer">The message server.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetMessageServer(string applicationId, string messageServer)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application " +
                             " SET MessageServer = " + SqlFormatter.FormatString(messageServer) + 
                             " WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Gets the metrics server.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     The metrics server.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal string GetMetricsServer(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT MetricsServer FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            return (string) mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
        }

        /// <summary>
        /// Sets the metrics server.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="metricsServer">The metrics server.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetMetricsServer(string applicationId, string metricsServer)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application " +
                             "SET MetricsServer = " + SqlFormatter.FormatString(metricsServer) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Gets the install logging mode.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     The install logging mode.
        /// </returns>
        internal InstallLoggingMode GetInstallLoggingMode(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT InstallLoggingMode FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            String modeString = (string) mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
            // The stored mode name is parsed case-insensitively. Registration writes "None", so a
            // freshly registered application parses to InstallLoggingMode.None.
            return (InstallLoggingMode)
                   Enum.Parse(typeof(InstallLoggingMode), modeString, true);
        }

        /// <summary>
        /// Sets the install logging mode.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="mode">The mode.</param>
        internal void SetInstallLoggingMode(string applicationId, InstallLoggingMode mode)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application " +
                             "SET InstallLoggingMode = " + SqlFormatter.FormatString(mode.ToString()) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Gets a flag that indicates whether or not diagnostic data uploads are permitted.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     True if permitted; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal bool GetPermitDiagnosticDataUpload(String applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT PermitDiagnosticDataUpload FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            return (bool) mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
        }

        /// <summary>
        /// Sets a flag that indicates whether or not diagnostic data uploads are permitted.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="permit">True if permitted; otherwise, false.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetPermitDiagnosticDataUpload(string applicationId, bool permit)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application " +
                             "SET PermitDiagnosticDataUpload = " + SqlFormatter.FormatBoolean(permit) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Gets the remind-me-later date, of it exists.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     The remind me later date or null if none.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal DateTime? GetRemindMeLaterDate(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT RemindMeLaterDate FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            object result = mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
            // A NULL column means no reminder date is set. A stored value is returned converted by
            // ToLocalTime.
            if (result == null)
                return null;
            else
                return ((DateTime) result).ToLocalTime();
        }

        /// <summary>
        /// Sets the remind-me-later date.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="remindMeLaterDate">The remind me later date or null to delete.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetRemindMeLaterDate(string applicationId, DateTime? remindMeLaterDate)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application " +
                             "SET RemindMeLaterDate = " + SqlFormatter.FormatNullableDateTime(remindMeLaterDate) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Sets the reporter settings.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="settings">The reporter settings to store.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="settings"/> are null.
        /// </exception>
        internal void SetReporterSettings(string applicationId, ReporterSettingsDescriptor settings)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNull(settings, "settings");

            string diagnosticsReporterDestination = null;
            string diagnosticsReporterAlternateDestination = null;
            // Diagnostics reporter settings are optional and are written as NULLs when absent,
            // while problem reporter settings are read without a check.
            if (settings.DiagnosticsReporterSettings != null)
            {
                diagnosticsReporterDestination = settings.DiagnosticsReporterSettings.Destination;
                diagnosticsReporterAlternateDestination = settings.DiagnosticsReporterSettings.AlternateDestination;
            }

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Get application id
                command.CommandText = "SELECT Id FROM Application " +
                                      "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

                // Execute command
                object applicationRecordId = mPersistenceHelper.ExecuteScalar(command);

                // Update command
                command.CommandText = "UPDATE ReporterSettings SET " +
                                      "ProblemReporterDestination = " +
                                      SqlFormatter.FormatString(settings.ProblemReporterSettings.Destination) + ", " +
                                      "ProblemReporterAlternateDestination = " +
                                      SqlFormatter.FormatString(settings.ProblemReporterSettings.AlternateDestination) +
                                      ", " +
                                      "DiagnosticsReporterDestination = " +
                                      SqlFormatter.FormatString(diagnosticsReporterDestination) + ", " +
                                      "DiagnosticsReporterAlternateDestination = " +
                                      SqlFormatter.FormatString(diagnosticsReporterAlternateDestination) + ", " +
                                      "ProductName = " + SqlFormatter.FormatString(settings.ProductName) + ", " +
                                      "Version = " +
                                      SqlFormatter.FormatString(settings.Version) + " " +
                                      "WHERE ApplicationId = " + applicationRecordId.ToString() + ";";

                // Execute command
                mPersistenceHelper.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Sets the UI settings.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="settings">The UI settings to store.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetUXSettings(string applicationId, UXSettingsDescriptor settings)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            // A null argument stores the defaults of a new UXSettingsDescriptor, so every column
            // is overwritten either way.
            if (settings == null)
                settings = new UXSettingsDescriptor();

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Get application id
                command.CommandText = "SELECT Id FROM Application " +
                                      "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

                // Execute command
                object applicationRecordId = mPersistenceHelper.ExecuteScalar(command);

                // Update command
                command.CommandText = "UPDATE UXSettings " +
                    " SET AppIconLocation = " + SqlFormatter.FormatString(settings.AppIconLocation) + "," +
                    "   Theme = " + (settings.Theme.HasValue ? SqlFormatter.FormatString(settings.Theme.Value.ToString()) : "NULL") + "," +
                    "   BackgroundColor = " + SqlFormatter.FormatString(settings.BackgroundColor) + "," +
                    "   BackgroundImageLocation = " + SqlFormatter.FormatString(settings.BackgroundImageLocation) + "," +
                    "   BackgroundImageLayout = " + (settings.BackgroundImageLayout.HasValue ? SqlFormatter.FormatString(settings.BackgroundImageLayout.Value.ToString()) : "NULL") + "," +
                    "   BannerImageLocation = " + SqlFormatter.FormatString(settings.BannerImageLocation) + "," +
                    "   BaseFlatStyle = " + (settings.BaseFlatStyle.HasValue ? SqlFormatter.FormatString(settings.BaseFlatStyle.Value.ToString()) : "NULL") + "," +
                    "   BaseFontFamilyName = " + SqlFormatter.FormatString(settings.BaseFontFamilyName) + "," +
                    "   BaseFontSizeInPoints = " + (settings.BaseFontSizeInPoints.HasValue ? settings.BaseFontSizeInPoints.Value.ToString(CultureInfo.InvariantCulture) : "NULL") + "," +
                    "   ForegroundColor = " + SqlFormatter.FormatString(settings.ForegroundColor) + "," +
                    "   RecommendedAutomaticUpdateSetting = " + (settings.RecommendedAutomaticUpdateSetting.HasValue ? SqlFormatter.FormatString(settings.RecommendedAutomaticUpdateSetting.Value.ToString()) : "NULL") + "," +
                    "   UpdateWebsiteUri = " + SqlFormatter.FormatUri(settings.UpdateWebsiteUri) + "," +
                    "   UpdatesByMailSupported = " + SqlFormatter.FormatBoolean(settings.UpdatesByMailSupported) + "," +
                    "   PrivacyStatementUri = " + SqlFormatter.FormatUri(settings.PrivacyStatementUri) + "," +
                    "   CustomerSupportWebsiteUri = " + SqlFormatter.FormatUri(settings.CustomerSupportWebsiteUri) + "," +
                    "   CustomerSupportPhoneNumber = " + SqlFormatter.FormatString(settings.CustomerSupportPhoneNumber) + "," +
                    "   UpdatesByMailPhoneNumber = " + SqlFormatter.FormatString(settings.UpdatesByMailPhoneNumber) + "," +
                    "   SupportedAutomaticUpdateSettings = " + SqlFormatter.FormatString(ConvertAutomaticUpdateSettingArrayToString(settings.SupportedAutomaticUpdateSettings)) + "," +
                    "   HighlightColor = " + SqlFormatter.FormatString(settings.HighlightColor) + "," +
                    "   MaxDaysBetweenServerChecks = " + SqlFormatter.FormatNullableInt(settings.MaxDaysBetweenServerChecks) +
                    "  WHERE ApplicationId = " + applicationRecordId.ToString() + ";";

                // Execute command
                mPersistenceHelper.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Converts an array of <see cref="AutomaticUpdateSetting"/> to a comma separated string.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <returns>The string.</returns>
        private static string ConvertAutomaticUpdateSettingArrayToString(AutomaticUpdateSetting[] array)
        {
            if (array == null)
                return null;
            // The values are joined with commas and no spaces. For example, two settings A and B
            // give "A,B". An empty array gives "", which is different from the NULL stored for a
            // null array.
            string result = "";
            for (int i = 0; i < array.Length; i++)
            {
                result += array[i].ToString();
                if (i < array.Length - 1)
                    result += ",";
            }
            return result;
        }

        /// <summary>
        /// Converts a comma separated string of <see cref="AutomaticUpdateSetting"/> to an array.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>The array.</returns>
        private static AutomaticUpdateSetting[] ConvertAutomaticUpdateSettingStringToArray(string s)
        {
            if (s == null)
                return null;
            List<AutomaticUpdateSetting> list = new List<AutomaticUpdateSetting>();
            // This reverses ConvertAutomaticUpdateSettingArrayToString. Tokens are parsed
            // case-insensitively, and repeated values are kept once in first-seen order, so
            // "A,B,A" gives [A, B].
            string[] tokens = s.Split(new char[] { ',' });
            for (int i = 0; i < tokens.Length; i++)
            {
                AutomaticUpdateSetting setting = (AutomaticUpdateSetting)Enum.Parse(typeof(AutomaticUpdateSetting), tokens[i], true);
                if (list.Contains(setting) == false)
                    list.Add(setting);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the UI settings.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>The stored UI settings.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal UXSettingsDescriptor GetUXSettings(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Open database connection
            List<object[]> readerResults;
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Find delivery target record ID
                string result = FindDeliveryTargetRecordIdByApplicationId(connection, applicationId);

                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Get application id
                command.CommandText = "SELECT Id FROM Application " +
                                      "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

                // Execute command
                object applicationRecordId = mPersistenceHelper.ExecuteScalar(command);

                // Select row from UI settings table
                command.CommandText = "SELECT AppIconLocation, " +
                                      "Theme, " +
                                      "BackgroundColor, " +
                                      "BackgroundImageLocation, " +
                                      "BackgroundImageLayout, " +
                                      "BannerImageLocation, " +
                                      "BaseFlatStyle, " +
                                      "BaseFontFamilyName, " +
                                      "BaseFontSizeInPoints, " +
                                      "ForegroundColor, " +
                                      "RecommendedAutomaticUpdateSetting, " +
                                      "UpdateWebsiteUri, " +
                                      "UpdatesByMailSupported, " +
                                      "PrivacyStatementUri, " +
                                      "CustomerSupportWebsiteUri, " +
                                      "CustomerSupportPhoneNumber, " +
                                      "UpdatesByMailPhoneNumber, " +
                                      "SupportedAutomaticUpdateSettings, " +
                                      "HighlightColor, " +
                                      "MaxDaysBetweenServerChecks " +
                                      "FROM UXSettings " +
                                      "WHERE ApplicationId = " + applicationRecordId.ToString() + ";";

                // Execute command
                readerResults = mPersistenceHelper.ExecuteReader(command);
            }
            // A missing UXSettings row yields default settings instead of an error.
            if (readerResults.Count == 1)
            {
                object[] row = readerResults[0];
                // These indices must follow the column order of the SELECT above, and adding a
                // column means shifting them together.
                int COL_INDEX_APP_ICON_LOCATION = 0;
                int COL_INDEX_THEME = 1;
                int COL_INDEX_BACKGROUND_COLOR = 2;
                int COL_INDEX_BACKGROUND_IMAGE_LOCATION = 3;
                int COL_INDEX_BACKGROUND_IMAGE_LAYOUT = 4;
                int COL_INDEX_BANNER_IMAGE_LOCATION = 5;
                int COL_INDEX_BASE_FLAT_STYLE = 6;
                int COL_INDEX_BASE_FONT_FAMILY_NAME = 7;
                int COL_INDEX_BASE_FONT_SIZE_IN_POINTS = 8;
                int COL_INDEX_FOREGROUND_COLOR = 9;
                int COL_INDEX_RECOMMENDED_AUTOMATIC_UPDATE_SETTING = 10;
                int COL_INDEX_UPDATE_WEBSITE_URI = 11;
                int COL_INDEX_UPDATES_BY_MAIL_SUPPORTED = 12;
                int COL_INDEX_PRIVACY_STATEMENT_URI = 13;
                int COL_INDEX_CUSTOMER_SUPPORT_WEBSITE_URI = 14;
                int COL_INDEX_CUSTOMER_SUPPORT_PHONE_NUMBER = 15;
                int COL_INDEX_UPDATES_BY_MAIL_PHONE_NUMBER = 16;
                int COL_INDEX_SUPPORTED_AUTOMATIC_UPDATE_SETTINGS = 17;
                int COL_INDEX_HIGHLIGHT_COLOR = 18;
                int COL_INDEX_MAX_DAYS_BETWEEN_SERVER_CHECKS = 19;

                UXSettingsDescriptor settings = new UXSettingsDescriptor();

                // A location the descriptor rejects is logged and skipped, so one bad stored path
                // does not prevent the other settings from loading.
                try
                {
                    settings.SetAppIconLocation((string)row[COL_INDEX_APP_ICON_LOCATION]);
                }
                catch (Exception argEx)
                {
                    mLog.Warning("Invalid app icon location", argEx);
                }

                if (row[COL_INDEX_THEME] != null)
                {
                    settings.SetTheme((UXSettingsDescriptor.UXTheme)
                                      Enum.Parse(typeof (UXSettingsDescriptor.UXTheme),
                                                 (string) row[COL_INDEX_THEME], true));
                }

                settings.SetBackgroundColor((string)row[COL_INDEX_BACKGROUND_COLOR]);

                try
                {
                    settings.SetBackgroundImageLocation((string)row[COL_INDEX_BACKGROUND_IMAGE_LOCATION]);
                }
                catch (Exception argEx)
                {
                    mLog.Warning("Invalid background image location", argEx);
                }

                if (row[COL_INDEX_BACKGROUND_IMAGE_LAYOUT] != null)
                {
                    settings.SetBackgroundImageLayout((ImageLayout)
                                                      Enum.Parse(typeof (ImageLayout),
                                                                 (string) row[COL_INDEX_BACKGROUND_IMAGE_LAYOUT], true));
                }

                try
                {
                    settings.SetBannerImageLocation((string) row[COL_INDEX_BANNER_IMAGE_LOCATION]);
                }
                catch (Exception argEx)
                {
                    mLog.Warning("Invalid banner image location", argEx);
                }

                if (row[COL_INDEX_BASE_FLAT_STYLE] != null)
                {
                    settings.SetBaseFlatStyle((FlatStyle)
                                              Enum.Parse(typeof (FlatStyle),
                                                         (string) row[COL_INDEX_BASE_FLAT_STYLE], true));
                }

                settings.SetBaseFontFamilyName((string)row[COL_INDEX_BASE_FONT_FAMILY_NAME]);
                if (row[COL_INDEX_BASE_FONT_SIZE_IN_POINTS] != null)
                {
                    settings.SetBaseFontSizeInPoints(
                        (float) Convert.ToDouble(row[COL_INDEX_BASE_FONT_SIZE_IN_POINTS], CultureInfo.InvariantCulture));
                }
                settings.SetForegroundColor((string)row[COL_INDEX_FOREGROUND_COLOR]);
                if (row[COL_INDEX_RECOMMENDED_AUTOMATIC_UPDATE_SETTING] != null)
                {
                    settings.SetRecommendedAutomaticUpdateSetting((AutomaticUpdateSetting)
                                                                  Enum.Parse(
                                                                      typeof (AutomaticUpdateSetting),
                                                                      (string) row[
                                                                          COL_INDEX_RECOMMENDED_AUTOMATIC_UPDATE_SETTING],
                                                                      true));
                }
                if (row[COL_INDEX_UPDATE_WEBSITE_URI] != null)
                {
                    settings.SetUpdateWebsiteUri(new Uri((string) row[COL_INDEX_UPDATE_WEBSITE_URI]));
                }
                settings.SetUpdatesByMailSupported((bool)row[COL_INDEX_UPDATES_BY_MAIL_SUPPORTED]);
                if (row[COL_INDEX_PRIVACY_STATEMENT_URI] != null)
                {
                    settings.SetPrivacyStatementUri(new Uri((string) row[COL_INDEX_PRIVACY_STATEMENT_URI]));
                }
                if (row[COL_INDEX_CUSTOMER_SUPPORT_WEBSITE_URI] != null)
                {
                    settings.SetCustomerSupportWebsiteUri(new Uri((string) row[COL_INDEX_CUSTOMER_SUPPORT_WEBSITE_URI]));
                }
                settings.SetCustomerSupportPhoneNumber((string)row[COL_INDEX_CUSTOMER_SUPPORT_PHONE_NUMBER]);
                settings.SetUpdatesByMailPhoneNumber((string)row[COL_INDEX_UPDATES_BY_MAIL_PHONE_NUMBER]);
                // A NULL column gives a null array, while a stored list gives its distinct values.
                settings.SetSupportedAutomaticUpdateSettings(ConvertAutomaticUpdateSettingStringToArray((string)row[COL_INDEX_SUPPORTED_AUTOMATIC_UPDATE_SETTINGS]));
                settings.SetHighlightColor((string)row[COL_INDEX_HIGHLIGHT_COLOR]);
                if (row[COL_INDEX_MAX_DAYS_BETWEEN_SERVER_CHECKS] != null)
                {
                    settings.MaxDaysBetweenServerChecks = Convert.ToInt32(row[COL_INDEX_MAX_DAYS_BETWEEN_SERVER_CHECKS], CultureInfo.InvariantCulture);
                }

                // Return stored settings
                return settings;
            }
            else
            {
                // Return default settings
                return new UXSettingsDescriptor();
            }
        }

        /// <summary>
        /// Gets the reporter settings.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>The stored reporter settings.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal ReporterSettingsDescriptor GetReporterSettings(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Open database connection
            using (DbConnection connection = mPersistenceHelper.OpenConnection())
            {
                // Prepare database command
                DbCommand command = connection.CreateCommand();

                // Get application id
                command.CommandText = "SELECT Id FROM Application " +
                                      "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

                // Execute command
                object applicationRecordId = mPersistenceHelper.ExecuteScalar(command);

                // Select row from reporter settings table
                command.CommandText = "SELECT ProblemReporterDestination, " +
                                      "ProblemReporterAlternateDestination, " +
                                      "DiagnosticsReporterDestination, " +
                                      "DiagnosticsReporterAlternateDestination, " +
                                      "ProductName, " +
                                      "Version " +
                                      "FROM ReporterSettings " +
                                      "WHERE ApplicationId = " + applicationRecordId.ToString() + ";";

                // Execute command
                List<object[]> readerResults = mPersistenceHelper.ExecuteReader(command);

                // This expects the ReporterSettings row created at registration to exist.
                object[] row = readerResults[0];

                ProblemReporterSettingsDescriptor problemReporterDescriptor =
                    new ProblemReporterSettingsDescriptor((string)row[0], (string)row[1]);
                DiagnosticsReporterSettingsDescriptor diagnosticsReporterDescriptor = null;
                // Diagnostics settings exist only when their destination is non-null, mirroring
                // SetReporterSettings, which writes NULL when they are absent.
                if (row[2] != null)
                {
                    diagnosticsReporterDescriptor = new DiagnosticsReporterSettingsDescriptor((string) row[2],
                                                                                              (string) row[3]);
                }
                ReporterSettingsDescriptor reporterSettings =
                    new ReporterSettingsDescriptor(problemReporterDescriptor, diagnosticsReporterDescriptor,
                                                   (string) row[4], (string) row[5]);

                // Return stored settings
                return reporterSettings;
            }
        }

        /// <summary>
        /// Gets or sets a flag that indicates whether we are currently checking for updates.
        /// </summary>
        internal bool IsCheckingForUpdates
        {
            // The State table is read as a single value, and the setter below updates every row
            // without a filter.
            get
            {
                // Form command
                string command = "SELECT CheckingForUpdates FROM State;";

                // Execute command
                return (bool) mPersistenceHelper.ExecuteNonTransactedScalar(command);
            }
            set
            {
                // Form command
                string command = "UPDATE State " +
                                 "SET CheckingForUpdates = " + SqlFormatter.FormatBoolean(value) + ";";

                // Execute command
                mPersistenceHelper.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Gets the date and time last check for updates completed.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        /// The time the JALRATO client last checked for updates.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal DateTime GetLastCheckForUpdatesReminder(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT LastCheckForUpdatesReminder FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            return ((DateTime) mPersistenceHelper.ExecuteNonTransactedScalar(commandText)).ToLocalTime();
        }

        /// <summary>
        /// Stores the date and time last check for updates reminder completed.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="lastCheckForUpdatesReminder">The new date.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetLastCheckForUpdatesReminder(string applicationId, DateTime lastCheckForUpdatesReminder)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application SET " +
                             "LastCheckForUpdatesReminder = " +
                             SqlFormatter.FormatDateTime(lastCheckForUpdatesReminder) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Informs client if a component is enabled for updates.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <returns>
        ///     True if component is enabled; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> are null or
        ///     empty.
        /// </exception>
        internal bool IsComponentEnabled(String applicationId, String componentId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Verify requested component is registered
            if (IsDeliveryTargetRegistered(applicationId, componentId) == false)
                throw new ComponentNotRegisteredException(applicationId, componentId);

            // Prepare database non-transacted read
            string commandText = "SELECT Enabled FROM Component " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + " " +
                                 "AND ComponentId = " + SqlFormatter.FormatString(componentId);
            
            // Perform non-transacted read
            return (bool) mPersistenceHelper.ExecuteNonTransactedScalar(commandText);
        }

        /// <summary>
        /// Enables or disables a component for updates.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="componentId">The component ID.</param>
        /// <param name="enabled">True to enable; false to disable.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> and/or <paramref name="componentId"/> are null or
        ///     empty.
        /// </exception>
        internal void SetComponentEnabled(String applicationId, String componentId, bool enabled)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");
            ParamValidator.CheckIsNotNullOrEmptyString(componentId, "componentId");

            // Verify requested component is registered
            if (IsDeliveryTargetRegistered(applicationId, componentId) == false)
                throw new ComponentNotRegisteredException(applicationId, componentId);

            // Form command
            string command = "UPDATE Component SET " +
                             "Enabled = " + SqlFormatter.FormatBoolean(enabled) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + " " +
                             "AND ComponentId = " + SqlFormatter.FormatString(componentId);

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Gets the date and time last used for a given application ID.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     The date and time.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal DateTime GetLastUsedDateTime(string applicationId)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Prepare database non-transacted read
            string commandText = "SELECT LastUsedDateTime FROM Application " +
                                 "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Perform non-transacted read
            return ((DateTime) mPersistenceHelper.ExecuteNonTransactedScalar(commandText)).ToLocalTime();
        }

        /// <summary>
        /// Sets the date and time last used for a given application ID.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="lastUsedDateTime">The date and time.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="applicationId"/> is null or the empty string.
        /// </exception>
        internal void SetLastUsedDateTime(string applicationId, DateTime lastUsedDateTime)
        {
            ParamValidator.CheckIsNotNullOrEmptyString(applicationId, "applicationId");

            // Form command
            string command = "UPDATE Application SET " +
                             "LastUsedDateTime = " + SqlFormatter.FormatDateTime(lastUsedDateTime) + " " +
                             "WHERE ApplicationId = " + SqlFormatter.FormatString(applicationId) + ";";

            // Execute command
            mPersistenceHelper.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Helper that informs client about a shared downloads server setting for a given 
        /// application.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     True if enabled; otherwise false.
        /// </returns>
        internal bool GetSharedDownloadsServer(string applicationId)
        {
            // Instantiate data accessor
            ApplicationDataAccessor dataAccessor = new ApplicationDataAccessor(mDirectory);

            // Execute command
            return dataAccessor.GetSharedDownloadsServer(applicationId);
        }

        /// <summary>
        /// Helper that sets a shared downloads server setting for a given application.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="sharedDownloadsServer">True to enable; false to disable.</param>
        internal void SetSharedDownloadsServer(string applicationId, bool sharedDownloadsServer)
        {
            // Instantiate data accessor
            ApplicationDataAccessor dataAccessor = new ApplicationDataAccessor(mDirectory);

            // Execute command
            dataAccessor.SetSharedDownloadsServer(applicationId, sharedDownloadsServer);
        }

        /// <summary>
        /// Helper that informs client about a shared downloads client setting for a given 
        /// application.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>
        ///     True if enabled; otherwise false.
        /// </returns>
        public bool GetSharedDownloadsClient(string applicationId)
        {
            // Instantiate data accessor
            ApplicationDataAccessor dataAccessor = new ApplicationDataAccessor(mDirectory);

            // Execute command
            return dataAccessor.GetSharedDownloadsClient(applicationId);
        }

        /// <summary>
        /// Helper that sets a shared downloads client setting for a given application.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="sharedDownloadsClient">True to enable; false to disable.</param>
        public void SetSharedDownloadsClient(string applicationId, bool sharedDownloadsClient)
        {
            // Instantiate data accessor
            ApplicationDataAccessor dataAccessor = new ApplicationDataAccessor(mDirectory);

            // Execute command
            dataAccessor.SetSharedDownloadsClient(applicationId, sharedDownloadsClient);
        }
    }
}
