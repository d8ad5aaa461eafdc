/*
 * Tests the analytics event cache that DBHelper keeps in a SQLite file. CacheFixture is created
 * once for the class: it writes text that is no database into a new temporary file, points
 * DBHelper at that file and takes its instance, and then records whether the file has become a
 * SQLite database. Before each test the constructor deletes the file and resets the shared Config
 * limits, so every test starts from an empty cache that the helper must create again. Tests add
 * applications, sessions and events through the helper, then read the outbound batch and compare
 * its sorted event ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Intuit.Analytics.Client.Internal.BusinessObjects;
using Intuit.Analytics.Client.Internal.Database;
using Xunit;

namespace Intuit.Analytics.Client.Internal.Helper.Tests
{
    /// <summary>
    /// Opens the one DBHelper of the test run on a file in a new temporary folder that holds a
    /// corrupt database when the helper starts.
    /// </summary>
    public class CacheFixture : IDisposable
    {
        /// <summary>
        /// Each fixture gets its own folder from a new Guid ("N" format gives 32 hex digits with no
        /// hyphens), so runs never share a cache file.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), "analytics.sqlite");
        public readonly bool StartedOnCorruptFile;
        public readonly IDBHelper Db;

        public CacheFixture()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            // The text is written before the helper knows the file name, so the helper's first
            // open meets a file that is not a database.
            File.WriteAllText(Path, "this is no database, it is long enough to be read as one page header");
            // The file name has to be set before Instance is called so that the instance returned
            // uses this file.
            DBHelper.SetAnalyticsDBFileName(Path);
            Db = DBHelper.Instance();
            // "SQLite format 3" is the header that begins every SQLite database file, so a match
            // shows that the helper replaced the text with a database.
            StartedOnCorruptFile = File.ReadAllText(Path).StartsWith("SQLite format 3");
        }

        public void Dispose()
        {
            // Recursive, so the folder goes together with any file the helper created in it.
            Directory.Delete(System.IO.Path.GetDirectoryName(Path), true);
        }
    }

    /// <summary>
    /// xUnit builds a new DBHelperTests for every test but shares one CacheFixture among them all,
    /// so every test uses the same helper instance.
    /// </summary>
    public class DBHelperTests : IClassFixture<CacheFixture>
    {
        readonly CacheFixture cache;
        readonly IDBHelper db;

        public DBHelperTests(CacheFixture cache)
        {
            this.cache = cache;
            db = cache.Db;
            // Every test starts on an empty cache, rebuilt by the helper itself.
            File.Delete(cache.Path);
            // Config is one shared instance and some tests change UploadLimit and MaxEventsStored,
            // so each test sets all four values again to stop one test's values from reaching the
            // next.
            Config config = Config.Instance();
            config.DataVersion = "2.1";
            config.UploadLimit = 100;
            config.ExpireAfterSeconds = 3600;
            config.MaxEventsStored = 100;
        }

        /// <summary>
        /// Only AppName varies, so two applications match or differ by their name alone.
        /// </summary>
        static Application App(string name)
        {
            return new Application { AppName = name, AppVersion = "1.0.0.0", OS = "Linux", OSVersion = "6", Platform = "Windows", Locale = "en-US", Device = "pc", DeviceId = "d1" };
        }

        /// <summary>
        /// The event is stored as JSON. CreatedTime keeps the row's default unless a time is
        /// passed, which lets a test back-date events to test expiry. The id that InsertEvent
        /// returns is handed back.
        /// </summary>
        int Record(int appId, int sessionId, string name, DateTime? created = null)
        {
            var evt = new Event { event_name = name, properties = new Dictionary<string, string> { { "page_name", name } } };
            var row = new EventTable { AppId = appId, SessionId = sessionId, JSONData = CommonHelper.ObjectToJson(evt) };
            if (created.HasValue)
                row.CreatedTime = created.Value;
            return db.InsertEvent(row);
        }

        /// <summary>
        /// A null batch, which comes from an empty cache, becomes an empty array. The ids are
        /// sorted so that comparisons don't depend on the order of the batch.
        /// </summary>
        int[] BatchIds()
        {
            PayloadAndEvent batch = db.GetOutboundJSONData();
            return batch == null ? new int[0] : batch.eventIds.OrderBy(i => i).ToArray();
        }

        [Fact]
        public void ACorruptFileAtStartIsRebuilt()
        {
            Assert.True(cache.StartedOnCorruptFile);
        }

        [Fact]
        public void RecordsApplicationsSessionsAndEvents()
        {
            int app = db.InsertOrRetrieveApplication(App("Books"));
            Assert.True(app > 0);
            // Applications match on their JSON regardless of case, sessions exactly.
            Assert.Equal(app, db.InsertOrRetrieveApplication(App("BOOKS")));
            Assert.NotEqual(app, db.InsertOrRetrieveApplication(App("Payroll")));

            int session = db.InsertOrRetrieveSession("{\"id\":\"s1\"}");
            Assert.True(session > 0);
            Assert.Equal(session, db.InsertOrRetrieveSession("{\"id\":\"s1\"}"));
            // "S1" differs from "s1" only in case, and the test expects it to get a new session
            // id.
            Assert.NotEqual(session, db.InsertOrRetrieveSession("{\"id\":\"S1\"}"));

            int first = Record(app, session, "Open");
            int second = Record(app, session, "Close");
            Assert.True(first > 0);
            // Event ids grow in insertion order.
            Assert.True(second > first);
        }

        [Fact]
        public void BuildsOneRequestPerApplicationWithItsSessions()
        {
            int books = db.InsertOrRetrieveApplication(App("Books"));
            int payroll = db.InsertOrRetrieveApplication(App("Payroll"));
            int s1 = db.InsertOrRetrieveSession("{\"id\":\"s1\",\"user\":\"jane\"}");
            int s2 = db.InsertOrRetrieveSession("{\"id\":\"s2\"}");
            // Books gets s1 twice and s2 once, and Payroll gets s2 once: four events in two
            // applications.
            int[] ids = { Record(books, s1, "Open"), Record(books, s2, "Save"), Record(books, s1, "Close"), Record(payroll, s2, "Run") };

            PayloadAndEvent batch = db.GetOutboundJSONData();

            Assert.Equal(ids.OrderBy(i => i), batch.eventIds.OrderBy(i => i));
            Assert.Contains("\"data_version\":\"2.1\"", batch.payload);
            // The session's JSON is expected verbatim inside the payload, as an object and not as
            // a quoted string.
            Assert.Contains("\"session\":{\"id\":\"s1\",\"user\":\"jane\"}", batch.payload);
            var requests = CommonHelper.JsonToObject<DataCaptureRequest[]>(batch.payload);
            var booksRequest = requests.Single(r => r.application.AppName == "Books");
            // Books' data holds one entry for each session (s1 and s2), so there are 2 entries,
            // carrying three events between them.
            Assert.Equal(2, requests.Length);
            Assert.Equal(2, booksRequest.data.Length);
            Assert.Equal(new[] { "Close", "Open", "Save" }, booksRequest.data.SelectMany(d => d.events).Select(e => e.event_name).OrderBy(n => n));
            Assert.Equal("Run", requests.Single(r => r.application.AppName == "Payroll").data.Single().events.Single().event_name);
        }

        [Fact]
        public void PurgesExpiredAndExcessEventsAndTakesAtMostTheUploadLimit()
        {
            int app = db.InsertOrRetrieveApplication(App("Books"));
            int session = db.InsertOrRetrieveSession("{}");
            // At two hours old this event is past the 3600-second ExpireAfterSeconds, so no batch
            // may contain it.
            Record(app, session, "Old", DateTime.UtcNow.AddHours(-2));
            int[] fresh = { Record(app, session, "A", DateTime.UtcNow.AddMinutes(-3)), Record(app, session, "B", DateTime.UtcNow.AddMinutes(-2)), Record(app, session, "C", DateTime.UtcNow.AddMinutes(-1)) };

            Config.Instance().UploadLimit = 2;
            int[] first = BatchIds();
            Assert.Equal(2, first.Length);
            // Which two of the three fresh events come back is not fixed; Except only checks that
            // "Old" is not among them.
            Assert.Empty(first.Except(fresh));

            Config.Instance().UploadLimit = 100;
            // All three come back again, so reading a batch does not remove its events.
            Assert.Equal(fresh, BatchIds());

            Config.Instance().MaxEventsStored = 2;
            // With room for 2, the oldest fresh event A (3 minutes old) is dropped and B and C are
            // kept, which is fresh.Skip(1).
            Assert.Equal(fresh.Skip(1), BatchIds());
        }

        [Fact]
        public void UploadedEventsAreDeletedAndFailedOnesAreNotSentAgain()
        {
            // An empty cache gives null, not an empty batch.
            Assert.Null(db.GetOutboundJSONData());
            int app = db.InsertOrRetrieveApplication(App("Books"));
            int session = db.InsertOrRetrieveSession("{}");
            int sent = Record(app, session, "A"), failed = Record(app, session, "B"), kept = Record(app, session, "C");

            db.DeleteEvents(new[] { sent });
            // An event marked with an error code (500 here) must not appear in any later batch.
            db.MarkErrorEvents(new[] { failed }, 500);

            Assert.Equal(new[] { kept }, BatchIds());
        }

        [Fact]
        public void ACorruptFileIsRebuiltBeforeTheNextWrite()
        {
            int app = db.InsertOrRetrieveApplication(App("Books"));
            Record(app, db.InsertOrRetrieveSession("{}"), "Lost");
            // The file is overwritten with 4096 'x' characters while the helper is still in use,
            // so the "Lost" row is gone. The following calls must still return positive ids, and
            // the batch must hold only the new event.
            File.WriteAllText(cache.Path, new string('x', 4096));

            app = db.InsertOrRetrieveApplication(App("Books"));
            int session = db.InsertOrRetrieveSession("{}");
            int id = Record(app, session, "New");

            Assert.True(app > 0 && session > 0 && id > 0);
            Assert.Equal(new[] { id }, BatchIds());
        }
    }
}
