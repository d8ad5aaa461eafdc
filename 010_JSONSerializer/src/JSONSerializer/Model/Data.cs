/*
 * Models a typed data value with its group info, and a data type with a default and a list of
 * validations. Each validation carries a type, a parameter and a message. Nested objects
 * deserialize into concrete classes behind interface-typed properties.
 */
namespace JSONSerializer.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class Data : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IData
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("groupInfo")]
        private GroupInfo _GroupInfo;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IGroupInfo GroupInfo
        {
            get { return this._GroupInfo; }
            // The setter casts, so any IGroupInfo that is not a GroupInfo throws
            // InvalidCastException, while null clears the field.
            set { this._GroupInfo = (GroupInfo)value; }
        }
    }

    public class DataType : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IDataType
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("default")]
        public string Default { get; set; }

        /// <summary>
        /// Filled by deserialization from the "validations" list.
        /// </summary>
        [JsonProperty("validations")]
        private List<Validation> _Validations;

        /// <summary>
        /// Null when "validations" was absent, otherwise a new list on each read. The setter has no
        /// body, so assignments are dropped.
        /// </summary>
        public List<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IValidation> Validations
        {
            get
            {
                if (this._Validations == null)
                {
                    return null;
                }

                return this._Validations.ToList<Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IValidation>();
            }

            set { }
        }
    }

    public class Message : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IMessage
    {
        [JsonProperty("asset")]
        public string Asset { get; set; }
    }

    public class Validation : Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IValidation
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("param")]
        public string Param { get; set; }

        [JsonProperty("message")]
        private Message _Message;

        public Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model.IMessage Message
        {
            get { return this._Message; }
            set { this._Message = (Message)value; }
        }
    }
}
