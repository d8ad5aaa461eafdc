/*
 * Models choice-style content read from JSON. SimpleAsset carries id, type and accessibility and
 * is the base class for ChoiceAsset. ChoiceAsset gathers a label, primary info, a list of Choice
 * entries, modifiers, result text and additional info. Each Choice has its own label, bindings and
 * a list of AdditionalInfo, whose asset payload stays untyped. Nested objects land in
 * concrete-typed fields, and interface-typed properties wrap them: single objects are returned as
 * stored, and lists are copied on each read.
 */
namespace JSONSerializer.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class AdditionalInfo : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAdditionalInfo
    {
        [JsonProperty("asset")]
        public dynamic Asset { get; set; }
    }

    public class Caption : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ICaption
    {
        [JsonProperty("asset")]
        public SimpleTextAsset _Asset;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ISimpleTextAsset Asset
        {
            get { return this._Asset; }
            set { this._Asset = (SimpleTextAsset)value; }
        }
    }

    public class Choice : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IChoice
    {
        [JsonProperty("label")]
        public Label _Label;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ILabel Label
        {
            get { return this._Label; }
            set { this._Label = (Label)value; }
        }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }

        [JsonProperty("actionBinding")]
        public string ActionBinding { get; set; }

        [JsonProperty("binding")]
        public string Binding { get; set; }

        [JsonProperty("additionalInfo")]
        private List<AdditionalInfo> _AdditionalInfo;

        /// <summary>
        /// Unlike ChoiceAsset's single AdditionalInfo, a Choice holds a list. Reads return null
        /// when the key was absent or a new copy otherwise, and assignments are ignored.
        /// </summary>
        public List<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAdditionalInfo> AdditionalInfo
        {
            get
            {
                if (this._AdditionalInfo == null)
                {
                    return null;
                }

                return this._AdditionalInfo.ToList<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAdditionalInfo>();
            }

            set { }
        }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("choiceDetail")]
        public dynamic ChoiceDetail { get; set; }
    }

    public class SimpleAsset : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ISimpleAsset
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("accessibility")]
        public string Accessibility { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so it is not bound to a renamed JSON key like the three
        /// properties above.
        /// </summary>
        public string ParentAssetStack { get; set; }
    }

    public class ChoiceAsset : SimpleAsset, Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IChoiceAsset
    {
        [JsonProperty("binding")]
        public string Binding { get; set; }

        [JsonProperty("primaryInfo")]
        private PrimaryInfo _PrimaryInfo;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IPrimaryInfo PrimaryInfo
        {
            get { return this._PrimaryInfo; }
            set { this._PrimaryInfo = (PrimaryInfo)value; }
        }

        [JsonProperty("label")]
        private Label _Label;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ILabel Label
        {
            get { return this._Label; }
            set { this._Label = (Label)value; }
        }

        [JsonProperty("choices")]
        private List<Choice> _Choices;

        /// <summary>
        /// Returns null when "choices" was absent, otherwise a fresh list on each read, so edits to
        /// the result do not reach the stored choices. The setter discards assignments.
        /// </summary>
        public List<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IChoice> Choices
        {
            get
            {
                if (this._Choices == null)
                {
                    return null;
                }

                return this._Choices.ToList<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IChoice>();
            }

            set { }
        }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }

        [JsonProperty("additionalInfo")]
        private AdditionalInfo _AdditionalInfo;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAdditionalInfo AdditionalInfo
        {
            get { return this._AdditionalInfo; }
            set { this._AdditionalInfo = (AdditionalInfo)value; }
        }

        [JsonProperty("resultText")]
        private ResultText _ResultText;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IResultText ResultText
        {
            get { return this._ResultText; }
            set { this._ResultText = (ResultText)value; }
        }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;

        public List<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IModifier> Modifiers
        {
            get
            {
                if (this._Modifiers == null)
                {
                    return null;
                }

                return this._Modifiers.ToList<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IModifier>();
            }

            set { }
        }

        /// <summary>
        /// Columns and LabelTextItemsVisibility have no JsonProperty attribute, and they hold 0 and
        /// false until assigned.
        /// </summary>
        public double Columns { get; set; }

        public bool LabelTextItemsVisibility { get; set; }
    }
}
