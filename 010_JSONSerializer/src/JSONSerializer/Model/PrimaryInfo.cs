/*
 * Holds primary info's "asset" JSON value untyped, as a JToken or a primitive.
 */
using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;


namespace JSONSerializer.Model
{
    public class PrimaryInfo : IPrimaryInfo
    {
        [JsonProperty("asset")]
        public Object Asset { get; set; }
    }
}
