/*
 * Wraps one InputAsset read from the "asset" key into the private field; assigning Asset casts, so
 * any other IInputAsset implementation throws InvalidCastException.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class Input : IInput
    {
        [JsonProperty("asset")]
        private InputAsset _Asset;
        public IInputAsset Asset
        {
            get { return _Asset; }
            set { _Asset = (InputAsset)value; }
        }
    }
}
