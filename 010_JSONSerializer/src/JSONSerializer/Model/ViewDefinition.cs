/*
 * View definition with status and message strings and a Data object read into a private field; the
 * Data setter casts to Data, so other IData types throw InvalidCastException.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class ViewDefinition : IViewDefinition
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("data")]
        private Data _Data;
        public IData Data
        {
            get { return _Data; }
            set { _Data = (Data)value; }
        }
    }
}
