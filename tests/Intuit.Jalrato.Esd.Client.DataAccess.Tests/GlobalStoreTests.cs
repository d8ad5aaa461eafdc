/*
 * Tests the machine-wide store in the client's data folder, which outlives the tests, so each test
 * undoes what it writes. The settings test reads the current values first and writes them back in
 * a finally block. The shared-downloads test uses a new GUID as the application id, so it cannot
 * collide with real entries, and removes the entry afterwards.
 */
using System;
using System.Net;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Tests
{
    /// <summary>
    /// The machine's store in the client's data folder; each test puts back what it changes.
    /// </summary>
    public class GlobalStoreTests
    {
        [Fact]
        public void SettingsKeepTheirValues()
        {
            // Reads the current values first, so the finally block can put the machine's store
            // back as it was, even when an assertion fails.
            var settings = new SettingsDataAccessor();
            int count = settings.GetInstallCount();
            double rate = settings.GetInstallRate_BytesPerSec();
            IPAddress group = settings.GetSharedDownloadsUdpGroupAddress();
            try
            {
                settings.SetInstallCount(count + 1);
                settings.SetInstallRate_BytesPerSec(1234.5);
                settings.SetSharedDownloadsUdpGroupAddress(IPAddress.Parse("239.1.2.3"));
                // A new accessor instance, so the asserted values come from the store and not from
                // the first instance's state.
                var again = new SettingsDataAccessor();
                Assert.Equal(count + 1, again.GetInstallCount());
                Assert.Equal(1234.5, again.GetInstallRate_BytesPerSec());
                Assert.Equal(IPAddress.Parse("239.1.2.3"), again.GetSharedDownloadsUdpGroupAddress());
                // Port and time-to-live are not set by the test; they are only required to be
                // positive.
                Assert.True(again.GetSharedDownloadsServerUdpPort() > 0);
                Assert.True(again.GetSharedDownloadsTimeToLive() > 0);
            }
            finally
            {
                // Restores every value changed in the try block.
                settings.SetInstallCount(count);
                settings.SetInstallRate_BytesPerSec(rate);
                settings.SetSharedDownloadsUdpGroupAddress(group);
            }
        }

        [Fact]
        public void SharedDownloadsClientsAndServersAreKeptApart()
        {
            // A new braced GUID, so this id cannot already be in the client or server list.
            string appId = Guid.NewGuid().ToString("B");
            var clients = new SharedDownloadsClientDataAccessor();
            var servers = new SharedDownloadsServerDataAccessor();
            clients.AddClient(appId);
            // Adding the same client a second time must not create a duplicate entry; the FindAll
            // below requires exactly one match.
            clients.AddClient(appId);
            try
            {
                Assert.True(clients.Exists(appId));
                // The id was added only as a client, so the server list must not contain it.
                Assert.False(servers.Exists(appId));
                Assert.Single(Array.FindAll(clients.GetClientApplicationIds(), id => id == appId));
            }
            finally
            {
                // Removed in finally, so a failed assertion does not leave the test's id in the
                // machine's store.
                clients.RemoveClient(appId);
            }
            Assert.False(clients.Exists(appId));
        }
    }
}
