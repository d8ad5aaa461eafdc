/*
 * Holds the title's "asset" untyped, so callers must check its runtime type.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;
using System;

namespace JSONSerializer.Model
{
    public class Title : ITitle
    {
        [JsonProperty("asset")]
        public Object Asset { get; set; }
    }
}
