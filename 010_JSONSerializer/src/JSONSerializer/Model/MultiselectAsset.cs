/*
 * Multiselect field model: Json.NET binds the private concrete fields named by JsonProperty, and
 * other code uses the interface properties over them. Single-object setters cast, accepting only
 * their concrete class or null. Choices and Modifiers return null when their key was absent, or
 * else a new interface-typed list copied on every get, and their setters ignore the value. Columns
 * and LabelTextItemsVisibility carry no JsonProperty attribute, unlike the other members.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Intuit.Dalvevik.Quaroria.Fuego.Player.Model;

using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class MultiselectAsset : SimpleAsset, IMultiselectAsset
    {
        [JsonProperty("metaData")]
        private MultiSelectMetaData _MetaData;
        public IMultiSelectMetaData MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (MultiSelectMetaData)value; }
        }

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

        [JsonProperty("choices")]
        private List<MultiselectChoices> _Choices;
        /// <summary>
        /// Each MultiselectChoices element is returned as IMultiselectChoice; editing the returned
        /// list does not change _Choices.
        /// </summary>
        public List<IMultiselectChoice> Choices
        {
            get
            {
                if (null == _Choices)
                { return null; }
                return _Choices.ToList<IMultiselectChoice>();
            }
            // Assignment has no effect; choices come only from the "choices" key.
            set { }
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
        private List<Modifier> _Modifiers;
        public List<IModifier> Modifiers
        {
            get
            {
                if (null == _Modifiers)
                { return null; }

                // A new list is built on each call, so two reads never return the same instance.
                return _Modifiers.ToList<IModifier>();
            }
            set { }
        }

        [JsonProperty("binding")]
        public string Binding { get; set; }


        public double Columns { get; set; }

        public bool LabelTextItemsVisibility { get; set; }
    }
}
