/*
 * Wraps the separator's "asset" text; Json.NET fills the private concrete field, and the setter
 * accepts only a SimpleTextAsset or null, throwing InvalidCastException otherwise.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class Separator : ISeparator
    {
        [JsonProperty("asset")]
        private SimpleTextAsset _Asset;

        public ISimpleTextAsset Asset
        {
            get { return _Asset; }
            set { _Asset = (SimpleTextAsset)value; }
        }
    }
}
