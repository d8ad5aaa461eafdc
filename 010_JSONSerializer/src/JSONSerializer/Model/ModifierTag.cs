/*
 * Defines Modifier, with a type, a value and a MetaData whose setter casts to the concrete
 * MetaData class, and InputModifier, which adds one string field.
 */
using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class Modifier : IModifier
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("metaData")]
        private MetaData _MetaData;
        public IMetaData MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (MetaData)value; }
        }

        [JsonProperty("value")]
        public string Value { get; set; }
    }


    public class InputModifier : Modifier, IInputModifier
    {
        /// <summary>
        /// The JSON key is "maxLine" although the property is named MaxLines.
        /// </summary>
        [JsonProperty("maxLine")]
        public string MaxLines { get; set; }
    }
}
