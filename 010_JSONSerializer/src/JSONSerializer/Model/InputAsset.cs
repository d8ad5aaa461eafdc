/*
 * Models an input field: Json.NET reads and writes the private concrete-typed fields named by
 * JsonProperty, while other code uses the interface-typed properties over them. Each single-object
 * setter casts to its concrete class, so it accepts that class or null and throws
 * InvalidCastException for any other implementation. Modifiers returns null when the "modifiers"
 * key was absent, otherwise a new List<IInputModifier> copied from _Modifiers on every read.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class InputAsset : SimpleAsset, IInputAsset
    {
        [JsonProperty("primaryInfo")]
        private PrimaryInfo _PrimaryInfo;
        public IPrimaryInfo PrimaryInfo
        {
            get { return _PrimaryInfo; }
            set { _PrimaryInfo = (PrimaryInfo)value; }
        }

        [JsonProperty("label")]
        private Label _Label;
        public ILabel Label
        {
            get { return _Label; }
            set { _Label = (Label)value; }
        }

        [JsonProperty("metaData")]
        private MetaData _MetaData;
        public IMetaData MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (MetaData)value; }
        }

        [JsonProperty("additionalInfo")]
        private AdditionalInfo _AdditionalInfo;
        public IAdditionalInfo AdditionalInfo
        {
            get { return _AdditionalInfo; }
            set { _AdditionalInfo = (AdditionalInfo)value; }
        }

        [JsonProperty("resultText")]
        private ResultText _ResultText;
        public IResultText ResultText
        {
            get { return _ResultText; }
            set { _ResultText = (ResultText)value; }
        }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }

        [JsonProperty("modifiers")]
        private List<InputModifier> _Modifiers;
        public List<IInputModifier> Modifiers
        {
            get
            {
                if (null == _Modifiers)
                { return null; }
                // Because ToList builds a new list, adding to or removing from the result leaves
                // _Modifiers unchanged.
                return _Modifiers.ToList<IInputModifier>();
            }
            // Assignments are discarded; inside this class only the "modifiers" JSON key fills the
            // backing list.
            set { }
        }

        [JsonProperty("binding")]
        public string Binding { get; set; }

        [JsonProperty("placeholder")]
        public string Placeholder { get; set; }
        
        public double Columns { get; set; }

        public bool LabelTextItemsVisibility { get; set; }

    }
}
