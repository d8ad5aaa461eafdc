/*
 * Text asset carrying a string "value" and a list of modifiers read from JSON, with the modifiers
 * exposed as a fresh interface-typed copy.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SimpleTextAsset : SimpleAsset, ISimpleTextAsset
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;

        public List<IModifier> Modifiers
        {
            // Returns null when no "modifiers" came in; otherwise ToList builds a new list, so
            // adding to or removing from the result leaves the stored modifiers unchanged.
            get
            {
                if (_Modifiers == null)
                    return null;
                return _Modifiers.ToList<IModifier>();
            }
            set { ;}
        }
    }
}
