/*
 * Models a collection of fields as a SimpleAsset with a label, untyped values, additional info, a
 * binding, result text, a list of actions, applicability and modifiers. Single nested objects go
 * through casting setters, and the two lists are exposed as fresh interface-typed copies.
 */
namespace JSONSerializer.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class FieldCollectionAsset : SimpleAsset, IFieldCollectionAsset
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

        [JsonProperty("additionalInfo")]
        private AdditionalInfo _AdditionalInfo;

        public IAdditionalInfo AdditionalInfo
        {
            get { return this._AdditionalInfo; }
            // Like the other single-object setters here, this one throws InvalidCastException when
            // given a different interface implementation.
            set { this._AdditionalInfo = (AdditionalInfo)value; }
        }

        [JsonProperty("binding")]
        public string Binding { set; get; }

        [JsonProperty("resultText")]
        private ResultText _ResultText;

        public IResultText ResultText
        {
            get { return this._ResultText; }
            set { this._ResultText = (ResultText)value; }
        }

        [JsonProperty("actions")]
        private List<Action> _Actions;

        /// <summary>
        /// Returns null when "actions" was absent, otherwise a new List&lt;IAction&gt;. Callers
        /// editing that list do not change the stored actions, and assigning the property has no
        /// effect.
        /// </summary>
        public List<IAction> Actions
        {
            get
            {
                if (this._Actions == null)
                { return null; }
                else
                {
                    return this._Actions.ToList<IAction>();
                }
            }

            set { }
        }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;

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

        /// <summary>
        /// Has no JsonProperty attribute, so it stays false unless assigned.
        /// </summary>
        public bool Bulleted { get; set; }
    }
}
