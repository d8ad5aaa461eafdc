/*
 * CollectionAsset and CompositeAsset extend SimpleAsset with an untyped "values" payload, an
 * applicability string and a Bulleted flag. CollectionAsset also adds a label and a list of
 * modifiers.
 */
namespace JSONSerializer.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class CollectionAsset : SimpleAsset, ICollectionAsset
    {
        [JsonProperty("label")]
        private Label _Label;

        public ILabel Label
        {
            get { return this._Label; }
            set { this._Label = (Label)value; }
        }

        [JsonProperty("values")]
        public dynamic Values { get; set; }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;

        /// <summary>
        /// Null when "modifiers" was absent, otherwise a new IModifier list on each read. The empty
        /// setter drops assignments.
        /// </summary>
        public List<IModifier> Modifiers
        {
            get
            {
                if (this._Modifiers == null)
                {
                    return null;
                }

                return this._Modifiers.ToList<IModifier>();
            }

            set { }
        }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so it stays false unless assigned.
        /// </summary>
        public bool Bulleted { get; set; }
    }

    public class CompositeAsset : SimpleAsset, ICompositeAsset
    {
        [JsonProperty("values")]
        public dynamic Values { get; set; }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }

        public bool Bulleted { get; set; }
    }
}
