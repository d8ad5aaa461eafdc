/*
 * Summary item with a SimpleLabel and a SimpleValue behind casting setters, and metadata left
 * untyped.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryItem : SimpleAsset, ISummaryItem
    {
        [JsonProperty("label")]
        private SimpleLabel _Label;
        public ISimpleLabel Label
        {
            get { return _Label; }
            set { _Label = (SimpleLabel)value; }
        }

        [JsonProperty("value")]
        private SimpleValue _Value;
        public ISimpleValue Value
        {
            get { return _Value; }
            set { _Value = (SimpleValue)value; }
        }

        /// <summary>
        /// Typed as object, so Json.NET stores the "metaData" JSON as a JToken or a primitive, not
        /// as SummaryMetaData.
        /// </summary>
        [JsonProperty("metaData")]
        public object MetaData { get; set; }
    }
}
