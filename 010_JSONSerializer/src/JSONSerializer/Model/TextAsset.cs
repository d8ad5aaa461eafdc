/*
 * Text asset holding a "value" string and JSON modifiers; the modifiers are read back as a new
 * interface-typed list each time.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class TextAsset : SimpleAsset, ITextAsset
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;

        /// <summary>
        /// Has no JsonProperty attribute, unlike its neighbours, so it is not tied to a lowercase
        /// JSON key.
        /// </summary>
        public bool Bulleted { get; set; }

        public List<IModifier> Modifiers
        {
            get
            {
                if (_Modifiers == null)
                    return null;
                return _Modifiers.ToList<IModifier>();
            }
            // The setter ignores its value; modifiers change only through the private field.
            set { ;}
        }
    }
}
