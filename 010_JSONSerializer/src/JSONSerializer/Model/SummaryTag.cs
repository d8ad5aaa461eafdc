/*
 * Defines Summary, wrapping the root SummaryCollection, and SummaryCollectionValue, wrapping one
 * SummaryGroup; both read the "asset" key and cast on assignment.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class Summary : ISummary
    {
        /// <summary>
        /// A public field, so callers may set it directly and bypass the cast in the Asset setter.
        /// </summary>
        [JsonProperty("asset")]
        public SummaryCollection _Asset;
        public ISummaryCollection Asset
        {
            get { return _Asset; }
            set { _Asset = (SummaryCollection)value; }
        }
    }

    public class SummaryCollectionValue : ISummaryCollectionValue
    {
        [JsonProperty("asset")]
        private SummaryGroup _Asset;
        public ISummaryGroup Asset
        {
            get { return _Asset; }
            set { _Asset = (SummaryGroup)value; }
        }
    }
}
