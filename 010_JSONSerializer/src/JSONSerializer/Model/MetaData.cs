/*
 * Metadata model extending SimpleMetadata with template, binding, models and row and length
 * limits, each bound to the exact JSON key named, including the snake-case min_rows and max_rows.
 */
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class MetaData : SimpleMetadata, IMetaData
    {
        [JsonProperty("template")]
        public string Template { get; set; }

        [JsonProperty("binding")]
        public string Binding { get; set; }

        [JsonProperty("models")]
        public List<string> Models { get; set; }

        /// <summary>
        /// Keys missing from the JSON leave these ints at 0.
        /// </summary>
        [JsonProperty("min_rows")]
        public int MinRows { get; set; }

        [JsonProperty("max_rows")]
        public int MaxRows { get; set; }

        [JsonProperty("maxLength")]
        public int MaxLength { get; set; }
    }
}
