/*
 * Fields keeps its "asset" payload untyped. Footer wraps a single CollectionAsset, and its setter
 * throws InvalidCastException for any other ICollectionAsset implementation.
 */
namespace JSONSerializer.Model
{
    using Newtonsoft.Json;

    public class Fields : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IFields
    {
        [JsonProperty("asset")]
        public dynamic Asset { get; set; }
    }

    public class Footer : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IFooter
    {
        [JsonProperty("asset")]
        private CollectionAsset _Asset;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ICollectionAsset Asset
        {
            get { return this._Asset; }
            set { this._Asset = (CollectionAsset)value; }
        }
    }
}
