/*
 * Carries the "role" string from a summary field's metaData.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryMetaData : ISummaryMetaData
    {
        [JsonProperty("role")]
        public string Role { get; set; }
    }
}
