/*
 * Label asset that adds one string read from the "value" key.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class LabelAsset : SimpleAsset, ILabelAsset
    {
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
