using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    /// <summary>
    /// The role is kept as the raw string from "role".
    /// </summary>
    public class MultiSelectMetaData : IMultiSelectMetaData
    {
        [JsonProperty("role")]
        public string Role { get; set; }
    }
}
