/*
 * Summary field model with a SimpleLabel, a SimpleValue and SummaryMetaData, each read into a
 * private concrete field; every setter casts, so only that concrete class or null may be assigned.
 * Reached from SummaryGroup through SummaryGroupValue.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SummaryField : SimpleAsset, ISummaryField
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

        [JsonProperty("metaData")]
        private SummaryMetaData _MetaData;
        public ISummaryMetaData MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (SummaryMetaData)value; }
        }
    }
}
