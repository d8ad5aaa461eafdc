/*
 * Extends SimpleAsset with a separator, stored as the concrete Separator type, and an untyped
 * "values" payload kept in whatever JSON shape it arrives.
 */
namespace JSONSerializer.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using Newtonsoft.Json;

    public class DistinctionAsset : SimpleAsset, IDistinctionAsset
    {
        [JsonProperty("separator")]
        private Separator _Separator;

        public ISeparator Separator
        {
            get { return this._Separator; }
            set { this._Separator = (Separator)value; }
        }

        [JsonProperty("values")]
        public dynamic Values { get; set; }
    }
}
