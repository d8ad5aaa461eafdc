/*
 * Defines an action with metadata, a label and a value read from JSON. It also has a row number
 * and a row-to-action dictionary that carry no JsonProperty attribute, and a shallow Clone.
 */
namespace JSONSerializer.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class AcitonMetaData : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAcitonMetaData
    {
        public string Type { get; set; }
    }

    public class Action : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAction
    {
        [JsonProperty("metaData")]
        private AcitonMetaData _MetaData;

        [JsonProperty("label")]
        private SimpleLabel _Label;

        [JsonProperty("value")]
        public string Value { get; set; }

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IAcitonMetaData MetaData
        {
            get { return this._MetaData; }
            set { _MetaData = (AcitonMetaData)value; }
        }

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.ISimpleLabel Label
        {
            get { return this._Label; }
            set { this._Label = (SimpleLabel)value; }
        }

        public int RowNumber { get; set; }

        public Dictionary<string, string> RowNumActionList { get; set; }

        /// <summary>
        /// MemberwiseClone copies field references, so the clone shares the same metadata object,
        /// label object and RowNumActionList dictionary with the original; changes to any of these
        /// through one copy show in the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
