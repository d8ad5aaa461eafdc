/*
 * Wraps one SummaryItem from the "asset" key; the setter casts, so only a SummaryItem or null can
 * be assigned.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryTotalValue : ISummaryTotalValue
    {
        [JsonProperty("asset")]
        private SummaryItem _Asset;
        public ISummaryItem Asset
        {
            get { return _Asset; }
            set { _Asset = (SummaryItem)value; }
        }
    }
}
