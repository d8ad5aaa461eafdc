/*
 * Describes one action asset read from JSON: a label, value, id, type, accessibility and an
 * untyped "exp" payload. The label is stored as the concrete SimpleLabel behind an ISimpleLabel
 * property.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using global::JSONSerializer.Model;
    using Newtonsoft.Json;

    public class ActionAsset : IActionAsset
    {
        [JsonProperty("label")]
        private SimpleLabel _Label;

        public ISimpleLabel Label
        {
            get { return this._Label; }
            // Assigning any ISimpleLabel implementation other than SimpleLabel throws
            // InvalidCastException, while null simply clears the field.
            set { this._Label = (SimpleLabel)value; }
        }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("accessibility")]
        public string Accessibility { get; set; }

        public string ParentAssetStack { get; set; }

        [JsonProperty("exp")]
        public dynamic Exp { get; set; }
    }
}
