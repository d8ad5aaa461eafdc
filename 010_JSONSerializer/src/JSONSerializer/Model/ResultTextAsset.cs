/*
 * Adds an "applicability" string to the inherited text value and modifiers, so result text can
 * also be used as an applicability asset.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class ResultTextAsset : TextAsset, IResultTextAsset, IApplicabilityAsset
    {
        [JsonProperty("applicability")]
        public string Applicability { get; set; }
    }
}
