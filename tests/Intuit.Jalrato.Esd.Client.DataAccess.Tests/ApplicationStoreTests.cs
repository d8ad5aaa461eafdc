/*
 * Tests the per-application store kept in a fresh temporary folder, driving it through the base
 * accessors and the SQL that the client's own accessors run. The constructor installs the store
 * and Dispose deletes the folder, and xUnit makes a new instance for each test, so each test
 * starts with an empty store. TargetAccessor registers a delivery target with its Application and
 * UXSettings rows inside one connection, and reads rows back through the persistence helper. The
 * tests check that the store is installed once, that stored values come back with the expected
 * types, and that packages are kept per target under their unique id.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific.Exceptions;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Tests
{
    /// <summary>
    /// An application store in a fresh folder, used as the client's accessors use it: they derive
    /// from the base accessors and run their own SQL through mPersistenceHelper.
    /// </summary>
    public class ApplicationStoreTests : IDisposable
    {
        /// <summary>
        /// Application id that every registration in these tests uses, so getters and setters can
        /// find the rows that Register wrote.
        /// </summary>
        private const string AppId = "{0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}";
        /// <summary>
        /// Unique per test instance, so stores of tests that run at the same time never share a
        /// folder.
        /// </summary>
        private readonly string mDirectory = Path.Combine(Path.GetTempPath(), "esd-store-" + Guid.NewGuid().ToString("N"));

        public ApplicationStoreTests()
        {
            // Every test needs the schema before its first accessor is built; a missing store
            // makes an accessor throw PersistentStoreNotFoundException, as the first test shows.
            ApplicationPersistenceManager.Instance.InstallOrUpgradePersistentStore(mDirectory);
        }

        public void Dispose()
        {
            // Recursive delete, because the install leaves the store's files inside the folder.
            Directory.Delete(mDirectory, true);
        }

        /// <summary>The registration statements of the client's DeliveryTargetDataAccessor.</summary>
        private class TargetAccessor : DeliveryTargetBaseDataAccessor
        {
            /// <summary>
            /// The base accessor is bound to the store in the given directory and exposes
            /// mPersistenceHelper to this subclass.
            /// </summary>
            public TargetAccessor(string directory) : base(directory) { }

            public object Register(string applicationId, string name)
            {
                using (DbConnection connection = mPersistenceHelper.OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    DbCommand command = connection.CreateCommand();
                    command.CommandText = "DELETE FROM DeliveryTarget WHERE Domain = 'DALVEVIK' AND ParentName = '' AND Name = " +
                                          SqlFormatter.FormatString(name) + " AND Version = '2019' AND Unregistered = 1;";
                    // Removes any earlier registration of the same name that was marked
                    // unregistered, so registering again replaces the stale target instead of
                    // adding a second one.
                    mPersistenceHelper.ExecuteNonQuery(command);
                    // The doubled quote in the display name is SQL escaping and reads back as a
                    // single quote; FormatString(null) stores a NULL short display name; LivePhase
                    // 1 with the other phases 0 marks the target as live.
                    command.CommandText = "INSERT INTO DeliveryTarget (Domain, Name, DisplayName, ShortDisplayName, Version, RegistrationDateTime, " +
                                          "AuthorPhase, TestPhase, VerifiedPhase, LivePhase) VALUES ('DALVEVIK'," + SqlFormatter.FormatString(name) +
                                          ",'Tax O''Brien'," + SqlFormatter.FormatString(null) + ",'2019'," + SqlFormatter.FormatDateTime(DateTime.Now) + ",0,0,0,1);";
                    mPersistenceHelper.ExecuteNonQuery(command);
                    command.CommandText = "SELECT @@IDENTITY;";
                    // The target's new identity, which the Application row below refers to and
                    // which Register returns; the first test reads it as a long.
                    object result = mPersistenceHelper.ExecuteScalar(command);
                    // Shared downloads are enabled, the inactivity limit is 30 days, and
                    // LastUsedDateTime is a fixed local time so a test can compare it after the
                    // round trip.
                    command.CommandText = "INSERT INTO Application (DeliveryTargetId, ApplicationId, SharedDownloadsFeatureEnabled, " +
                                          "LastCheckForUpdatesReminder, LastUsedDateTime, InactiveIfNotUsedDays, InternetConnectionMethod, " +
                                          "InstallLoggingMode, ServerLoggingMode) VALUES (" + result + "," + SqlFormatter.FormatString(applicationId) + "," +
                                          SqlFormatter.FormatBoolean(true) + "," + SqlFormatter.FormatDateTime(DateTime.Now) + "," +
                                          SqlFormatter.FormatDateTime(new DateTime(2019, 3, 4, 5, 6, 7, DateTimeKind.Local)) + ",30,'Direct','None','None');";
                    mPersistenceHelper.ExecuteNonQuery(command);
                    command.CommandText = "SELECT @@IDENTITY;";
                    // Identity of the Application row, which UXSettings refers to instead of the
                    // application's GUID.
                    object applicationRecordId = mPersistenceHelper.ExecuteScalar(command);
                    command.CommandText = "INSERT INTO UXSettings (ApplicationId) VALUES (" + applicationRecordId + ");";
                    mPersistenceHelper.ExecuteNonQuery(command);
                    return result;
                }
            }

            /// <summary>
            /// Runs any statement outside a transaction and returns each row as an object array;
            /// the tests also pass an UPDATE through it.
            /// </summary>
            public List<object[]> Read(string commandText)
            {
                return mPersistenceHelper.ExecuteNonTransactedReader(commandText);
            }
        }

        [Fact]
        public void TheStoreIsCreatedOnceAndOnlyWhereInstalled()
        {
            PersistenceManager manager = ApplicationPersistenceManager.Instance;
            // The constructor's install has already completed for this folder.
            Assert.Equal(PersistenceManager.PersistentStoreInstallStatus.Completed, manager.GetPersistentStoreInstallStatus(mDirectory));
            new TargetAccessor(mDirectory).Register(AppId, "Tax");
            // A second install over a store that has data must keep that data, so the registered
            // Application row is still the only one.
            manager.InstallOrUpgradePersistentStore(mDirectory);
            Assert.Single(new TargetAccessor(mDirectory).Read("SELECT Id FROM Application;"));

            // A subfolder nobody installed into: it reports NotInstalled, its accessor fails on
            // first use, and the store is reported absent.
            string missing = Path.Combine(mDirectory, "other");
            Assert.Equal(PersistenceManager.PersistentStoreInstallStatus.NotInstalled, manager.GetPersistentStoreInstallStatus(missing));
            Assert.Throws<PersistentStoreNotFoundException>(() => new TargetAccessor(missing).Read("SELECT 1;"));
            Assert.False(manager.PersistentStoreExists(missing));
        }

        [Fact]
        public void ARegisteredTargetIsReadBackTypedAndItsSettingsKept()
        {
            var accessor = new TargetAccessor(mDirectory);
            object firstId = accessor.Register(AppId, "Tax");
            // SELECT @@IDENTITY comes back as a long, not an int.
            Assert.IsType<long>(firstId);

            object[] row = accessor.Read("SELECT dt.Id, dt.DisplayName, dt.ShortDisplayName, dt.LivePhase, a.InactiveIfNotUsedDays, a.LastUsedDateTime, " +
                                         "a.SharedDownloadsFeatureEnabled FROM DeliveryTarget AS dt, Application AS a " +
                                         "WHERE dt.Id = a.DeliveryTargetId AND dt.Unregistered = 0;")[0];
            // The join on DeliveryTargetId and the Unregistered = 0 filter pick the row that
            // Register just wrote.
            Assert.Equal(firstId, row[0]);
            Assert.Equal("Tax O'Brien", row[1]);
            Assert.Null(row[2]);
            // LivePhase was written as 1 and reads back as a bool.
            Assert.True((bool) row[3]);
            Assert.Equal(30, (int) row[4]);
            // LastUsedDateTime is compared after ToLocalTime, because a value written as local
            // time must equal the same local clock time when read.
            Assert.Equal(new DateTime(2019, 3, 4, 5, 6, 7), ((DateTime) row[5]).ToLocalTime());
            Assert.True((bool) row[6]);

            // An application that was never checked has no last server check (null); once set, the
            // value reads back unchanged.
            Assert.Null(accessor.GetLastServerCheck(AppId));
            var checkedAt = new DateTime(2026, 12, 14, 7, 0, 0, DateTimeKind.Local);
            accessor.SetLastServerCheck(AppId, checkedAt);
            Assert.Equal(checkedAt, accessor.GetLastServerCheck(AppId));
            Assert.Equal(ServerLoggingMode.None, accessor.GetServerLoggingMode(AppId));
            accessor.SetServerLoggingMode(AppId, ServerLoggingMode.HttpClient);
            Assert.Equal(ServerLoggingMode.HttpClient, accessor.GetServerLoggingMode(AppId));
            // The metrics-sender flag starts as null, not false, so "unknown" is kept apart from
            // an explicit false.
            Assert.Null(accessor.GetIsMetricsSender(AppId));
            accessor.SetIsMetricsSender(AppId, false);
            Assert.False(accessor.GetIsMetricsSender(AppId));
            // The sample percent defaults to 100 until it is set; here 5 is stored and read back.
            Assert.Equal(100, accessor.GetSamplePercent(AppId));
            accessor.SetSamplePercent(AppId, 5);
            Assert.Equal(5, accessor.GetSamplePercent(AppId));
            // The all-zero id belongs to no registered application, so the lookup throws instead
            // of returning a default.
            Assert.Throws<ArgumentException>(() => accessor.GetSamplePercent("{00000000-0000-0000-0000-000000000000}"));

            // A second kind of accessor on the same store; the client version that one instance
            // writes is seen by a new instance, so it is stored and not just cached.
            var application = new ApplicationDataAccessor(mDirectory);
            application.SetSharedDownloadsServer(AppId, true);
            Assert.True(application.GetSharedDownloadsServer(AppId));
            // Turning on the shared-downloads server leaves the client flag false; the two are
            // stored separately.
            Assert.False(application.GetSharedDownloadsClient(AppId));
            application.ClientVersion = "4.0.1.7";
            Assert.Equal("4.0.1.7", new ApplicationDataAccessor(mDirectory).ClientVersion);

            // Unregistered and registered again: the stale rows go with their application rows.
            accessor.Read("UPDATE DeliveryTarget SET Unregistered = 1;");
            // The DELETE at the start of Register removes the target that was just marked
            // unregistered, so the new registration gets a new identity. The counts below then
            // require that the old target's Application and UXSettings rows went with it.
            object secondId = accessor.Register(AppId, "Tax");
            Assert.NotEqual(firstId, secondId);
            Assert.Single(accessor.Read("SELECT Id FROM Application;"));
            Assert.Single(accessor.Read("SELECT Id FROM UXSettings;"));
        }

        [Fact]
        public void PackagesAreStoredForTheirTargetByUniqueId()
        {
            // Packages need a registered target; without this registration AddDeliveryPackage
            // rejects them, as the end of the test shows.
            new TargetAccessor(mDirectory).Register(AppId, "Tax");
            var packages = new DeliveryPackageBaseDataAccessor(mDirectory);
            // Domain, name and version match the registered target, so the package can be tied to
            // that target's row.
            var target = new DeliveryTargetData { Domain = "DALVEVIK", Name = "Tax", Version = "2019", Platform = "Windows" };
            var patch = new DeliveryPackageData
            {
                DeliveryPackageType = DeliveryPackageType.MicrosoftPatchSetUpdatePackage, DeliveryTarget = target, Domain = "DALVEVIK",
                InternalName = "Fed", MajorVersion = 3, MinorVersion = 2, ValidFromDateTime = "2019-01-02T03:04:05+01:00"
            };
            // Added twice with the same unique id: the second add changes the stored row instead
            // of inserting another, so one package is left and its publishing phase is Live.
            packages.AddDeliveryPackage(patch);
            patch.PublishingPhase = "Live";
            packages.AddDeliveryPackage(patch);

            // Null means packages of all targets; passing a target list filters by target, and a
            // version that was never registered matches nothing.
            DeliveryPackageData[] stored = packages.GetDeliveryPackages(null);
            Assert.Single(stored);
            Assert.Equal(patch.GetUniqueId(), stored[0].GetUniqueId());
            Assert.Equal("Live", stored[0].PublishingPhase);
            Assert.Single(packages.GetDeliveryPackages(new[] { target }));
            Assert.Empty(packages.GetDeliveryPackages(new[] { new DeliveryTargetData { Domain = "DALVEVIK", Name = "Tax", Version = "2020" } }));

            object[] row = new TargetAccessor(mDirectory).Read(
                "SELECT dp.Id, dp.ValidFromDateTime, dp.DeliveryTargetId, dp.DeliveryPackageType FROM DeliveryPackage dp " +
                "LEFT OUTER JOIN UpdatePackageUsage upu ON dp.Id = upu.DeliveryPackageId " +
                "WHERE (upu.Hidden IS NULL OR upu.HIDDEN = 0) AND dp.Enabled = 1;")[0];
            Assert.IsType<long>(row[0]);
            // The stored time carries a +01:00 offset, so 03:04:05 at that offset is 02:04:05 UTC;
            // converting through local time to UTC compares instants and does not depend on the
            // machine's time zone.
            Assert.Equal(new DateTime(2019, 1, 2, 2, 4, 5, DateTimeKind.Utc), ((DateTime) row[1]).ToLocalTime().ToUniversalTime());
            Assert.IsType<long>(row[2]);
            // The package type is stored as the enum member's name, not its number.
            Assert.Equal("MicrosoftPatchSetUpdatePackage", row[3]);

            // Payroll was never registered, so no target row exists for the package and the add
            // throws ArgumentException.
            patch.DeliveryTarget = new DeliveryTargetData { Domain = "DALVEVIK", Name = "Payroll", Version = "2019" };
            Assert.Throws<ArgumentException>(() => packages.AddDeliveryPackage(patch));
        }
    }
}
