using SQLite;

namespace Intuit.Analytics.Client.Internal.Database
{
    /// <summary>
    /// One stored application as JSON. Rows are equal when their AppId is, so the rows read for
    /// several events of one application are one dictionary key.
    /// </summary>
    public class AppTable
    {
        [PrimaryKey, AutoIncrement]
        public int AppId { get; set; }

        public string JSONData { get; set; }

        public override bool Equals(object obj)
        {
            return obj is AppTable other && other.AppId == AppId;
        }

        public override int GetHashCode()
        {
            return AppId;
        }
    }
}
