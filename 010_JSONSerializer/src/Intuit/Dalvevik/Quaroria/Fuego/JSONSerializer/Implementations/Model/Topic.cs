/*
 * Holds a topic's "asset" JSON value untyped, so Json.NET stores a JToken or a primitive there.
 */
using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model
{
    public class Topic : ITopic
    {
        [JsonProperty("asset")]
        public Object Asset { get; set; }
    }
}
