/*
 * Holds a table's "role" string, which Json.NET maps to and from the lowercase JSON key of that
 * name.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace Intuit.Dalvevik.Quaroria.UXPlayer.Service.Core
{
    public class TabularDataMetaData : ITabularDataMetaData
    {
        [JsonProperty("role")]
        public string Role { get; set; }
    }
}
