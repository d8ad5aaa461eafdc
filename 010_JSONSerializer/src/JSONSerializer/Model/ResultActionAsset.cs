/*
 * Defines the result of a navigation action: a status, a message, and a data object whose type,
 * outcome and screen id are read from JSON.
 */
using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class NavigationActionResult : INavigationActionResult
    {
        [JsonProperty("data")]
        public NavigationActionResultData _Data;
        public INavigationActionResultData Data
        {
            get { return _Data; }
            // Casts to NavigationActionResultData; _Data is also a public field and can be set
            // without the cast.
            set { _Data = (NavigationActionResultData)value; }
        }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }


        public IViewDefinition ViewDefinition { get; set; }
    }


    public class NavigationActionResultData : INavigationActionResultData
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("outcome")]
        public string Outcome { get; set; }

        /// <summary>
        /// Read from the JSON "id" key.
        /// </summary>
        [JsonProperty("id")]
        public string ScreenID { get; set; }
    }
}
