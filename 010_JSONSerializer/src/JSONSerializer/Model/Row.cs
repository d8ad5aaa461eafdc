/*
 * Stores a row's "asset" in a concrete private field that Json.NET can instantiate, which it could
 * not do for the interface type, and exposes it through the interface; setting any other
 * implementation throws on the cast, while null passes.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class Row : IRow
    {
        [JsonProperty("asset")]
        private FieldCollectionAsset _Asset;
        public IFieldCollectionAsset Asset
        {
            get { return _Asset; }
            set { _Asset = (FieldCollectionAsset)value; }
        }
    }
}
