using SQLite;

namespace Intuit.Analytics.Client.Internal.Database
{
    /// <summary>
    /// One stored session as JSON.
    /// </summary>
    public class SessionTable
    {
        [PrimaryKey, AutoIncrement]
        public int SessionId { get; set; }

        public string JSONData { get; set; }
    }
}
