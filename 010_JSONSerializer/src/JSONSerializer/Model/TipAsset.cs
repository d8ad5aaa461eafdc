/*
 * Carries a tip's "values" as an untyped object on top of the shared simple asset data.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;
using System;

namespace JSONSerializer.Model
{
    public class TipAsset : SimpleAsset, ITipAsset
    {
        [JsonProperty("values")]
        public Object Values { get; set; }
    }
}
