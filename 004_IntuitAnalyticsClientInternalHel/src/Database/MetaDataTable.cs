namespace Intuit.Analytics.Client.Internal.Database
{
    /// <summary>
    /// Name/value rows about the cache itself, such as its schema version.
    /// </summary>
    public class MetaDataTable
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
