/*
 * Reads and writes the machine's named settings as text in the Name/Value Settings table of the
 * global store. The constructor installs or upgrades that store in the client's data folder before
 * any query, so a new instance is usable at once. Numbers are written and parsed with the
 * invariant culture, so the text reads back the same on any locale.
 */
using System.Globalization;
using System.Net;
using Intuit.Jalrato.Esd.Client.DataAccess.Common;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Portable
{
    /// <summary>
    /// The machine's named settings (the Settings table of the global store).
    /// </summary>
    public class SettingsDataAccessor
    {
        private readonly PersistenceHelper mPersistenceHelper;

        public SettingsDataAccessor()
        {
            // Creates the data folder and the store file when missing, then binds the helper to
            // that file.
            mPersistenceHelper = GlobalPersistenceManager.OpenStore();
        }

        public int GetInstallCount()
        {
            // A missing setting reads as null, and int.Parse then throws ArgumentNullException.
            return int.Parse(GetValue("InstallCount"), CultureInfo.InvariantCulture);
        }

        public void SetInstallCount(int installCount)
        {
            SetValue("InstallCount", installCount.ToString(CultureInfo.InvariantCulture));
        }

        public double GetInstallRate_BytesPerSec()
        {
            return double.Parse(GetValue("InstallRate_BytesPerSec"), CultureInfo.InvariantCulture);
        }

        public void SetInstallRate_BytesPerSec(double bytesPerSec)
        {
            // The "R" format keeps enough digits for the parse above to give back the same double;
            // for example, 1234.5 is written as "1234.5".
            SetValue("InstallRate_BytesPerSec", bytesPerSec.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The metrics source that the host installed, or null when it set none.
        /// </summary>
        public string GetMetricsSource()
        {
            // Null when there is no MetricsSource row or its Value is NULL.
            return GetValue("MetricsSource");
        }

        public int GetSharedDownloadsServerUdpPort()
        {
            return int.Parse(GetValue("SharedDownloadsServerUdpPort"), CultureInfo.InvariantCulture);
        }

        public void SetSharedDownloadsServerUdpPort(int port)
        {
            SetValue("SharedDownloadsServerUdpPort", port.ToString(CultureInfo.InvariantCulture));
        }

        public int GetSharedDownloadsTimeToLive()
        {
            return int.Parse(GetValue("SharedDownloadsTimeToLive"), CultureInfo.InvariantCulture);
        }

        public void SetSharedDownloadsTimeToLive(int timeToLive)
        {
            SetValue("SharedDownloadsTimeToLive", timeToLive.ToString(CultureInfo.InvariantCulture));
        }

        public IPAddress GetSharedDownloadsUdpGroupAddress()
        {
            // A missing setting gives null, and IPAddress.Parse then throws ArgumentNullException.
            return IPAddress.Parse(GetValue("SharedDownloadsUdpGroupAddress"));
        }

        public void SetSharedDownloadsUdpGroupAddress(IPAddress address)
        {
            SetValue("SharedDownloadsUdpGroupAddress", address.ToString());
        }

        private string GetValue(string name)
        {
            return (string) mPersistenceHelper.ExecuteNonTransactedScalar("SELECT Value FROM Settings WHERE Name = @p0;", name);
        }

        private void SetValue(string name, string value)
        {
            // When Name is the table's key, one statement both creates a setting and replaces an
            // existing one.
            mPersistenceHelper.ExecuteNonQuery("INSERT OR REPLACE INTO Settings (Name, Value) VALUES (@p0, @p1);", name, value);
        }
    }
}
