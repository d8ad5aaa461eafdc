/*
 * Keeps a result text's "asset" JSON value untyped, so its runtime shape depends on the incoming
 * JSON and callers must inspect it.
 */
using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class ResultText : IResultText
    {
        [JsonProperty("asset")]
        public Object Asset { get; set; }
    }
}
