/*
 * Wraps one SummaryField from the "asset" key; the setter casts, so other ISummaryField types
 * throw InvalidCastException.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryGroupValue : ISummaryGroupValue
    {
        [JsonProperty("asset")]
        private SummaryField _Asset;
        public ISummaryField Asset
        {
            get { return _Asset; }
            set { _Asset = (SummaryField)value; }
        }
    }
}
