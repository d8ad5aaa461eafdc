/*
 * One multiselect choice: id, value, binding and applicability strings, a Label behind a casting
 * setter, a nullable exclusive flag, and a list of AdditionalInfo.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class MultiselectChoices : IMultiselectChoice
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("label")]
        private Label _Label;
        public ILabel Label
        {
            get { return _Label; }
            set { _Label = (Label)value; }
        }

        [JsonProperty("binding")]
        public string Binding { get; set; }

        [JsonProperty("additionalInfo")]
        private List<AdditionalInfo> _AdditionalInfo;
        /// <summary>
        /// Returns null if "additionalInfo" was absent, otherwise a new
        /// List&lt;IAdditionalInfo&gt;; the setter discards its value.
        /// </summary>
        public List<IAdditionalInfo> AdditionalInfo
        {
            get
            {
                if (null == _AdditionalInfo)
                { return null; }
                return _AdditionalInfo.ToList<IAdditionalInfo>();
            }
            set { }
        }

        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// Nullable, so an absent or null "exclusive" key stays null rather than becoming false.
        /// </summary>
        [JsonProperty("exclusive")]
        public bool? Exclusive { get; set; }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }
    }
}
