/*
 * Carries a list's "listType" string from its metaData object.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class ListMetadata : IListMetadata
    {
        [JsonProperty("listType")]
        public string ListType { get; set; }
    }
}
