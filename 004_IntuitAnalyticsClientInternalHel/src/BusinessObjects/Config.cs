namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// Client settings read by the helpers; the client sets them before it uploads.
    /// </summary>
    public class Config
    {
        private static readonly Config instance = new Config();

        public static Config Instance()
        {
            return instance;
        }

        /// <summary>E.g. Ethernet, Wireless; null reads as UNKNOWN.</summary>
        public string NetworkType { get; set; }

        /// <summary>Sent as data_version with every upload request.</summary>
        public string DataVersion { get; set; } = "1.0";

        /// <summary>Most queued events taken into one upload batch.</summary>
        public int UploadLimit { get; set; } = 100;

        /// <summary>Queued events older than this are purged; 0 keeps them.</summary>
        public int ExpireAfterSeconds { get; set; } = 7 * 24 * 60 * 60;

        /// <summary>Most events kept in the local cache.</summary>
        public int MaxEventsStored { get; set; } = 1000;
    }
}
