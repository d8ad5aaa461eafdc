/*
 * Wraps one InputGroupAsset from the "asset" key; the Asset setter casts, so only an
 * InputGroupAsset or null can be assigned.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class InputGroup : IInputGroup
    {
        [JsonProperty("asset")]
        private InputGroupAsset _Asset;
        public IInputGroupAsset Asset
        {
            get { return _Asset; }
            set { _Asset = (InputGroupAsset)value; }
        }
    }
}
