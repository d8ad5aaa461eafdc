/*
 * List model: "metaData" binds to ListMetadata through a casting setter, "values" stays untyped,
 * and Modifiers returns null or a fresh List<IModifier> copied from the private field on each
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class ListAsset : SimpleAsset, IListAsset
    {
        [JsonProperty("metaData")]
        private ListMetadata _MetaData;
        public IListMetadata MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (ListMetadata)value; }
        }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;
        public List<IModifier> Modifiers
        {
            get
            {
                if (null == _Modifiers)
                { return null; }
                return _Modifiers.ToList<IModifier>();
            }
            // Assignments are ignored, so modifiers come only from the "modifiers" JSON key.
            set { }
        }

        [JsonProperty("values")]
        public object Values { get; set; }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }
    }
}
