/*
 * Wraps the SummaryTotal read from the "asset" key; assigning any other ISummaryTotal type throws
 * InvalidCastException.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class Totals : ITotals
    {
        [JsonProperty("asset")]
        private SummaryTotal _Asset;
        public ISummaryTotal Asset
        {
            get { return _Asset; }
            set { _Asset = (SummaryTotal)value; }
        }
    }
}
