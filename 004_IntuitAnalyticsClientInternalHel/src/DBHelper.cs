/*
 * Keeps a local SQLite cache of analytics data, where applications, sessions and events are stored
 * as JSON text rows and queued events are later grouped into one upload payload. A single lazily
 * created instance opens a new connection to one database file for each operation. Creating the
 * database makes the folder, the four tables and a schema-version row in the metadata table. Most
 * public operations first run CheckAndFixLocalStorage, which reads that version row and, if
 * reading fails, deletes and rebuilds the file, so an unreadable cache is replaced by an empty
 * one. Callers insert an application and a session to get their ids, insert events, call
 * GetOutboundJSONData for a payload plus the ids it contains, and then delete or mark those ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SQLite;

using Intuit.Analytics.Client.Internal.BusinessObjects;
using Intuit.Analytics.Client.Internal.Database;

namespace Intuit.Analytics.Client.Internal.Helper
{
    /// <summary>
    /// Most public operations lock on the instance so that only one thread at a time reads or
    /// rebuilds the file, even though each step opens its own connection.
    /// </summary>
    class DBHelper : IDBHelper
    {
        /// <summary>
        /// Stays null until the first call to Instance, and is only assigned while padlock is held.
        /// </summary>
        private static DBHelper instance = null;
        private static readonly object padlock = new object();
        /// <summary>
        /// Points to a two-level folder under the per-user application-data directory, joined with
        /// the platform separator; CreateDatabase creates it when the database file is absent.
        /// </summary>
        private static readonly string SystemDBPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Intuit" + Path.DirectorySeparatorChar + "Analytics");
        /// <summary>
        /// This is static and can be changed; it is only read when the instance is constructed.
        /// </summary>
        private static string dbFileName = "analytics.sqlite";
        /// <summary>
        /// The constructor assigns this again with the same expression, so the path reflects
        /// whatever file name is current when Instance first builds the object.
        /// </summary>
        private readonly string AnalyticsDBPath = Path.Combine(SystemDBPath, dbFileName);
        private readonly string NonRecoverableLocalStorageErrMsg = "Attempted to fix Local Storage but can't fix it, its not recoverable";
        /// <summary>
        /// This is the Name key of the metadata row; the value written on creation and compared at
        /// startup is SCHEMA_VERSION_VALUE.
        /// </summary>
        private static readonly string SCHEMA_VERSION = "SchemaVersion";

        private static readonly string SCHEMA_VERSION_VALUE = "1.0";

        /// <summary>
        /// Only affects an instance built after this call; once Instance has created the singleton,
        /// its database path no longer changes.
        /// </summary>
        internal static void SetAnalyticsDBFileName(String fileName)
        {
            dbFileName = fileName;
        }

        private DBHelper()
        {
            this.AnalyticsDBPath = Path.Combine(SystemDBPath, dbFileName);
        }

        /// <summary>
        /// The first call creates the object and runs CreateDatabase while holding padlock, so
        /// concurrent first callers wait and all receive the same object. Because instance is
        /// assigned before CreateDatabase runs, an exception from CreateDatabase reaches that
        /// caller, and later calls return the existing object without creating the database again.
        /// </summary>
        public static DBHelper Instance()
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new DBHelper();
                    instance.CreateDatabase();
                }
                return instance;
            }
        }

        private void CreateTables()
        {
            // The false argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime columns
            // such as CreatedTime are stored as text; every connection in this class passes the
            // same value, so stored and queried dates share one format.
            using (var db = new SQLiteConnection(AnalyticsDBPath, false))
            {
                db.CreateTable<MetaDataTable>();
                db.CreateTable<AppTable>();
                db.CreateTable<SessionTable>();
                db.CreateTable<EventTable>();

                // Runs only when the file was absent or was just deleted, so the new metadata
                // table holds exactly this one version row.
                MetaDataTable metaData = new MetaDataTable() { Name = SCHEMA_VERSION, Value = SCHEMA_VERSION_VALUE };

                db.Insert(metaData);
            }
        }

        /// <summary>
        /// Create database on startup if needed
        /// </summary>
        private void CreateDatabase()
        {
            Logger.Info(string.Format("Data schema version: {0}", SCHEMA_VERSION_VALUE));

            // Monitor locks are re-entrant, so CheckAndFixLocalStorage can call this from inside a
            // public method that already holds the same lock on this instance.
            lock (this)
            {
                // A missing file means a first run or a deleted cache; opening the connection in
                // CreateTables creates the file once the folder exists.
                if (!File.Exists(AnalyticsDBPath))
                {
                    if (!Directory.Exists(SystemDBPath))
                    {
                        Directory.CreateDirectory(SystemDBPath);
                    }
                    CreateTables();
                }
                else
                {
                    string storedSchemaVersion = string.Empty;

                    try
                    {
                        // Only SQLiteException is caught here, for example when the file is not a
                        // database or lacks the table. If the file is readable but has no version
                        // row, GetSchemaVersion throws a plain Exception, which leaves this
                        // method.
                        storedSchemaVersion = GetSchemaVersion();
                    }
                    catch (SQLiteException)
                    {
                        if (File.Exists(AnalyticsDBPath))
                        {
                            // Deleting the file discards every cached application, session and
                            // event before the tables are built again.
                            File.Delete(AnalyticsDBPath);
                        }

                        CreateTables();

                        storedSchemaVersion = GetSchemaVersion();
                    }

                    //Temporary logic to print different schema version in log file on telemetry database.
                    if (!storedSchemaVersion.Equals(SCHEMA_VERSION_VALUE))
                    {
                        Logger.Info(string.Format("Different stored schema: {0}", storedSchemaVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the version row can be read and false on any exception, including the
        /// missing-row exception; the version value itself is not compared.
        /// </summary>
        private bool ValidateLocalStorage()
        {
            string storedSchemaVersion = string.Empty;
            try
            {
                storedSchemaVersion = GetSchemaVersion();
            }
            catch(SQLiteException)
            {
                return false;
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Returns true at once when storage is readable. Otherwise it deletes the file, rebuilds
        /// it through CreateDatabase, and returns true only if the rebuilt file validates. Any
        /// exception, such as a failed delete, is logged and gives false, and callers then log
        /// NonRecoverableLocalStorageErrMsg.
        /// </summary>
        private bool CheckAndFixLocalStorage()
        {
            try
            {
                if (!ValidateLocalStorage())
                {
                    if (File.Exists(AnalyticsDBPath))
                    {
                        File.Delete(AnalyticsDBPath);
                    }

                    CreateDatabase();
                    if (ValidateLocalStorage())
                        return true;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }


        private string GetSchemaVersion()
        {
            MetaDataTable versionTemp;
            String metaSchemaVersion;
            using (var db = new SQLiteConnection(AnalyticsDBPath, false))
            {
                // Takes the first row whose Name is the schema-version key; SQLite errors such as
                // a missing table propagate to the caller.
                versionTemp = db.Table<MetaDataTable>().Where(x => x.Name.Equals(SCHEMA_VERSION)).FirstOrDefault();

                if (versionTemp != null)
                {
                    metaSchemaVersion = versionTemp.Value;

                }
                else
                {
                    throw new System.Exception("Data schema version is not found in local cache.");
                }
            }
            return metaSchemaVersion;
        }

        /// <summary>
        /// Returns the EventId that the insert leaves on the passed object. It returns 0 when
        /// storage can't be repaired or when any step throws, and the exception is logged rather
        /// than rethrown.
        /// </summary>
        public int InsertEvent(EventTable eventTable)
        {
            lock (this)
            {
                try
                {
                    if (CheckAndFixLocalStorage())
                    {
                        using (SQLiteConnection db = new SQLiteConnection(AnalyticsDBPath, false))
                        {
                            int eventId = 0;
                            db.RunInTransaction(() =>
                            {
                                db.Insert(eventTable);
                                eventId = eventTable.EventId;
                            });

                            return eventId;
                        }
                    }
                    else
                    Logger.Error(NonRecoverableLocalStorageErrMsg);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            return 0;
        }

        /// <summary>
        /// A null or empty id array returns before the lock is taken; ids with no matching row are
        /// ignored.
        /// </summary>
        public void DeleteEvents(int[] eventIds)
        {
            if (eventIds == null || eventIds.Length == 0)
            {
                return;
            }
            lock (this)
            {
                try
                {
                    if (CheckAndFixLocalStorage())
                    {
                        using (SQLiteConnection dBConnection = new SQLiteConnection(AnalyticsDBPath, false))
                        {
                            // Delete the data
                            var dbTablesEnum = dBConnection.Table<EventTable>().Where(row => eventIds.Contains(row.EventId));

                            foreach (EventTable data in dbTablesEnum)
                            {
                                // Each matching row is deleted by primary key through the same
                                // connection.
                                dBConnection.Delete(data);
                            }
                        }
                    }
                    else
                    Logger.Error(NonRecoverableLocalStorageErrMsg);
                    
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }

        /// <summary>
        /// Purges old events, then reads up to UploadLimit queued events grouped by application. It
        /// builds one DataCaptureRequest per application, holding one Data entry for each distinct
        /// session JSON, and returns the serialized array together with the ids of every event it
        /// includes, so the caller can delete or mark them after the upload. It returns null when
        /// there are no queued events, when storage can't be repaired, or on any exception.
        /// </summary>
        public PayloadAndEvent GetOutboundJSONData()
        {
            lock (this)
            {
                try
                {
                    if (CheckAndFixLocalStorage())
                    {
                        Logger.Info("Before purging events!");
                        // Purging first keeps expired or over-limit events out of the payload.
                        PurgeEvents();

                        IDictionary<AppTable, List<EventTable>> appEvents = GetAppEventData();

                        // GetAppEventData also returns null when it fails, so a failure looks the
                        // same here as an empty queue.
                        if (appEvents == null || appEvents.Count == 0)
                        {
                            return null;
                        }

                        //Create data for POST request
                        DataCaptureRequest[] dataPosts = new DataCaptureRequest[appEvents.Count];

                        int[] eventIds = null;

                        PayloadAndEvent payloadAndEvent = new PayloadAndEvent();

                        int i = 0;
                        //Loop for each {application and its events mapping}
                        foreach (AppTable app in appEvents.Keys)
                        {
                            //Create POST request data
                            DataCaptureRequest dataPost = new DataCaptureRequest();
                            dataPost.data_version = Config.Instance().DataVersion;

                            dataPosts[i] = dataPost;

                            //Extract the App Json data - deserialize to object
                            Application application = CommonHelper.JsonToObject<Application>(app.JSONData);
                            dataPost.application = application;

                            //Retrieve the events associated with the app.
                            List<EventTable> eventTables = null;
                            appEvents.TryGetValue(app, out eventTables);

                            if (eventTables != null && eventTables.Count > 0)
                            {
                                //Create dictionary with session and its mapped events - i.e., several events for one session.
                                IDictionary<string, List<EventTable>> sessionEventsDic = new Dictionary<string, List<EventTable>>();

                                //Loop for each {event} for the given application
                                foreach (var eventTable in eventTables)
                                {
                                    //Extrace the Session Json data
                                    string sessionJsonData = GetSessionData(eventTable.SessionId);

                                    List<EventTable> sessionEventsList = null;
                                    if (sessionEventsDic.ContainsKey(sessionJsonData))
                                    {
                                        sessionEventsDic.TryGetValue(sessionJsonData, out sessionEventsList);
                                        if (sessionEventsList != null)
                                        {
                                            sessionEventsList.Add(eventTable);
                                        }
                                    }
                                    else
                                    {
                                        sessionEventsList = new List<EventTable>();
                                        sessionEventsList.Add(eventTable);
                                        sessionEventsDic.Add(sessionJsonData, sessionEventsList);
                                    }
                                }

                                // k is the number of ids already collected, and the array grows by
                                // this application's event count. For example, a first application
                                // with 3 events gives length 3 and fills indexes 0 to 2; a second
                                // with 2 events gives length 5 and fills indexes 3 and 4. Each
                                // event lands in exactly one session list, so the loop below fills
                                // exactly the added slots.
                                int k = (eventIds == null) ? 0 : eventIds.Length;
                                Array.Resize(ref eventIds, k + eventTables.Count);

                                //Create data for POST request
                                Data[] sessionEvents = new Data[sessionEventsDic.Count];

                                //Loop for each {session and its events mapping}
                                int j = 0;
                                foreach (string sessionJsonStr in sessionEventsDic.Keys)
                                {
                                    sessionEvents[j] = new Data();

                                    //Deserialize to object
                                    sessionEvents[j].session = CommonHelper.JsonToObject<SessionInternal>(sessionJsonStr);

                                    //Retrieve the events associated with the session.
                                    List<EventTable> mappedEventList = null;
                                    sessionEventsDic.TryGetValue(sessionJsonStr, out mappedEventList);
                                    if (mappedEventList != null)
                                    {
                                        List<Event> eventList = new List<Event>();
                                        // Loop for each {Event table object} & get deserialized JSON data
                                        foreach (var mappedEvent in mappedEventList)
                                        {
                                            // Deserialize the object here and add to the list
                                            eventList.Add(CommonHelper.JsonToObject<Event>(mappedEvent.JSONData));

                                            // Keep track of it for deletion from local cache.
                                            eventIds[k] = mappedEvent.EventId;
                                            k++;
                                        }

                                        // Property on Session that holds Events
                                        sessionEvents[j].events = eventList.ToArray();
                                    }
                                    j++;
                                }
                                // Property to hold Data array items
                                dataPost.data = sessionEvents;
                            }
                            i++;
                        }
                        string jsonPayload = string.Empty;
                        // At this point dataPosts has one entry per application key, so the length
                        // is at least 1 and the payload is always serialized.
                        if (dataPosts != null && dataPosts.Length > 0)
                        {
                            jsonPayload = CommonHelper.ObjectToJson<DataCaptureRequest[]>(dataPosts);
                        }

                        payloadAndEvent.payload = jsonPayload;
                        payloadAndEvent.eventIds = eventIds;

                        return payloadAndEvent;
                    }
                    else
                        Logger.Error(NonRecoverableLocalStorageErrMsg);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Scans every application row for one whose JSON matches this application's serialized
        /// form and returns its AppId. If none matches, it inserts a new row and returns the new
        /// id. The scan and the insert run in one transaction; it returns 0 on failure.
        /// </summary>
        public int InsertOrRetrieveApplication(Application application)
        {
            lock (this)
            {
                try
                {
                    if (CheckAndFixLocalStorage())
                    {
                        using (SQLiteConnection db = new SQLiteConnection(AnalyticsDBPath, false))
                        {
                            int appId = -1;
                            db.RunInTransaction(() =>
                            {
                                TableQuery<AppTable> query = db.Table<AppTable>();

                                bool found = false;
                                foreach (var row in query)
                                {
                                    // The comparison ignores case, so two applications whose JSON
                                    // differs only in letter case map to the same row. The
                                    // application is serialized again for each row compared.
                                    if (row.JSONData.Equals(CommonHelper.ObjectToJson<Application>(application), StringComparison.OrdinalIgnoreCase))
                                    {
                                        appId = row.AppId;
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    AppTable app = new AppTable() { JSONData = CommonHelper.ObjectToJson<Application>(application) };

                                    db.Insert(app);
                                    appId = app.AppId;
                                }
                            });

                            return appId;
                        }
                    }
                    else
                        Logger.Error(NonRecoverableLocalStorageErrMsg);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns null when no session row has this id. Each call opens its own connection, so
        /// GetOutboundJSONData opens one connection per event.
        /// </summary>
        private string GetSessionData(int sessionId)
        {
            SessionTable session;
            string result;
            using (var db = new SQLiteConnection(AnalyticsDBPath, false))
            {
                session = db.Table<SessionTable>().Where(x => x.SessionId == sessionId).FirstOrDefault();

                if (session != null)
                {
                    result = session.JSONData;
                }
                else
                {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the id of the first session row whose JSON matches value exactly, using an
        /// ordinal, case-sensitive comparison unlike the application lookup. Otherwise it inserts a
        /// new row inside a transaction. It returns 0 when storage can't be repaired or any step
        /// throws.
        /// </summary>
        public int InsertOrRetrieveSession(string value)
        {
            lock (this)
            {
                try
                {
                    if (CheckAndFixLocalStorage())
                    {
                        using (SQLiteConnection db = new SQLiteConnection(AnalyticsDBPath, false))
                        {
                            TableQuery<SessionTable> query = db.Table<SessionTable>();

                            foreach (var row in query)
                            {
                                if (row.JSONData.Equals(value))
                                {
                                    return row.SessionId;
                                }
                            }

                            int sessionId = -1;

                            db.RunInTransaction(() =>
                            {
                                SessionTable session = new SessionTable() { JSONData = value };
                                db.Insert(session);
                                sessionId = session.SessionId;
                            });

                            return sessionId;
                        }
                    }
                    else
                        Logger.Error(NonRecoverableLocalStorageErrMsg);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            return 0;
        }

        /// <summary>
        /// Writes every row of all four tables to the Info log and takes no instance lock. Errors
        /// while reading are logged at Info level by the inner catch.
        /// </summary>
        public void PrintDBContents()
        {
            try
            {
                if (CheckAndFixLocalStorage())
                {
                    using (SQLiteConnection db = new SQLiteConnection(AnalyticsDBPath, false))
                    {
                        try
                        {
                            Logger.Info("MetaData table content: ");
                            TableQuery<MetaDataTable> storeResult = db.Table<MetaDataTable>();
                            Logger.Info("Metadata props count: " + storeResult.Count<MetaDataTable>());
                            foreach (MetaDataTable metaData in storeResult)
                            {
                                Logger.Info(string.Format("prop: {0} = {1}", metaData.Name, metaData.Value));
                            }

                            Logger.Info("App table content: ");
                            TableQuery<AppTable> appResult = db.Table<AppTable>();
                            Logger.Info("App table count: " + appResult.Count<AppTable>());
                            foreach (AppTable app in appResult)
                            {
                                Logger.Info("App table contents are: " + app.AppId + ":" + app.JSONData);
                            }

                            Logger.Info("Event table content: ");
                            TableQuery<EventTable> eventResult = db.Table<EventTable>();
                            if (eventResult.Count<EventTable>() == 0)
                            {
                                Logger.Info("No data in the event table!");
                            }
                            foreach (EventTable events in eventResult)
                            {
                                Logger.Info("Event table contents are: " + events.EventId + ":" + events.AppId + ":" + events.JSONData + ":" + events.CreatedTime);
                            }

                            Logger.Info("Session table content: ");
                            TableQuery<SessionTable> sessionResult = db.Table<SessionTable>();
                            if (sessionResult.Count<SessionTable>() == 0)
                            {
                                Logger.Info("No data in the session table!");
                                // The session table is printed last, so returning here only skips
                                // its empty loop.
                                return;
                            }
                            foreach (SessionTable session in sessionResult)
                            {
                                Logger.Info("Session table contents are: " + session.SessionId + ":" + session.JSONData);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Info("Error printing records " + ex.ToString());
                        }
                    }
                }
                else
                    Logger.Error(NonRecoverableLocalStorageErrMsg);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Groups queued events under the AppTable row each one refers to, with the row object
        /// returned by the lookup as the dictionary key. It returns null when nothing is queued,
        /// when storage can't be repaired, or on an exception.
        /// </summary>
        private IDictionary<AppTable, List<EventTable>> GetAppEventData()
        {
            try
            {
                if (CheckAndFixLocalStorage())
                {
                    using (SQLiteConnection db = new SQLiteConnection(AnalyticsDBPath, false))
                    {
                        // Only rows whose Status is QUEUED are taken, so events marked by
                        // MarkErrorEvents are not sent again. Newest events come first, so when
                        // more than UploadLimit are queued the oldest ones wait for a later call.
                        var dbTablesEnum = db.Table<EventTable>().Where(b => b.Status.Equals(EventStatus.QUEUED)).
                                OrderByDescending(a => a.CreatedTime).Take(Config.Instance().UploadLimit);

                        // Count runs its own query, and the foreach below runs the selection
                        // again.
                        if (dbTablesEnum == null || dbTablesEnum.Count<EventTable>() == 0)
                        {
                            Logger.Info("Retrieving events - No event from the cache is found");
                            return null;
                        }

                        IDictionary<AppTable, List<EventTable>> appEventsMap = new Dictionary<AppTable, List<EventTable>>();

                        foreach (EventTable appEvent in dbTablesEnum)
                        {
                            AppTable appEvents = db.Table<AppTable>().Where(a => a.AppId == appEvent.AppId).SingleOrDefault();

                            List<EventTable> eventsList = null;
                            if (appEventsMap.ContainsKey(appEvents))
                            {
                                appEventsMap.TryGetValue(appEvents, out eventsList);
                                if (eventsList != null)
                                {
                                    eventsList.Add(appEvent);
                                }
                            }
                            else
                            {
                                eventsList = new List<EventTable>();
                                eventsList.Add(appEvent);
                                appEventsMap.Add(appEvents, eventsList);
                            }

                        }
                        return appEventsMap;
                    }
                }
                else
                    Logger.Error(NonRecoverableLocalStorageErrMsg);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return null;
        }



        /// <summary>
        /// Called only from GetOutboundJSONData, inside its lock and after its storage check. It
        /// first deletes queued events older than ExpireAfterSeconds, then trims the table to
        /// MaxEventsStored.
        /// </summary>
        private void PurgeEvents()
        {
            using (SQLiteConnection dbConnection = new SQLiteConnection(AnalyticsDBPath, false))
            {
                // First - delete records that has expired 
                int expireAfterSeconds = Config.Instance().ExpireAfterSeconds;
                // A value of 0 or below turns off expiry.
                if (expireAfterSeconds > 0)
                {
                    // For example, with ExpireAfterSeconds set to 86400, endDate is one day before
                    // now, and queued events created earlier than that are deleted; events with
                    // any other status are kept by this step.
                    DateTime endDate = DateTime.UtcNow.AddSeconds(-1 * expireAfterSeconds);

                    var expiredRecords = dbConnection.Table<EventTable>().Where(a => a.CreatedTime < endDate && a.Status.Equals(EventStatus.QUEUED));
                    foreach (EventTable data in expiredRecords)
                    {

                        dbConnection.Delete(data);
                    }
                }

                //Second - check to see if local records count exceeds the limit; 

                int exceedingRecords = dbConnection.Table<EventTable>().Count<EventTable>() - Config.Instance().MaxEventsStored;
                // The count covers events of every status. For example, 1200 stored rows with
                // MaxEventsStored set to 1000 delete the 200 oldest rows, whether queued or
                // marked.
                if (exceedingRecords > 0)
                {
                    // Ordering is ascending, so the oldest events are the ones deleted when over
                    // the limit.
                    var exceedingEventRecords = dbConnection.Table<EventTable>().OrderBy(a => a.CreatedTime).Take(exceedingRecords);

                    foreach (EventTable data in exceedingEventRecords)
                    {
                        dbConnection.Delete(data);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Status to the HTTP status code as text, for example 500 becomes "500". This takes
        /// the events out of upload selection, which reads only QUEUED rows, but they still count
        /// toward MaxEventsStored. The storage check runs before the empty-array check and before
        /// the lock is taken.
        /// </summary>
        public void MarkErrorEvents(int[] eventIds, int httpStatus)
        {
            try
            {
                if (CheckAndFixLocalStorage())
                {
                    if (eventIds == null || eventIds.Length == 0)
                    {
                        return;
                    }

                    lock (this)
                    {
                        using (SQLiteConnection dbConnection = new SQLiteConnection(AnalyticsDBPath, false))
                        {
                            // Update the data -  to set status to httpStatus
                            var dbTablesEnum = dbConnection.Table<EventTable>().Where(row => eventIds.Contains(row.EventId));
                            foreach (EventTable data in dbTablesEnum)
                            {
                                data.Status = httpStatus.ToString();
                                dbConnection.Update(data);
                            }
                        }
                    }//lock
                }
                else
                    Logger.Error(NonRecoverableLocalStorageErrMsg);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }//class

    /// <summary>
    /// QUEUED is the Status text that upload selection and expiry compare against; any other Status
    /// value, such as an HTTP code, counts as not queued.
    /// </summary>
    internal class EventStatus
    {
        public EventStatus() { }
        public static readonly string QUEUED = "QUEUED";
    }
}
