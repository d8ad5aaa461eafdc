/*
 * Maps a layout configuration in JSON onto interface-typed objects. A config holds a list of
 * controls under "control", and each control holds a list of screen-size entries under
 * "screensize". Private typed lists receive the JSON, and public getters return them as new
 * interface-typed lists, or null when the key was absent.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.JSONSerializer.Implementations.Config
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Config;

    public class GenericLayoutConfig : IGenericLayoutConfig
    {
        [JsonProperty("control")]
        private List<Control> _Controls;
        /// <summary>
        /// Each read builds a new List&lt;IControl&gt; from the field, so adding or removing items
        /// on the result leaves the stored controls unchanged. ScreenSize below copies its list the
        /// same way.
        /// </summary>
        public List<IControl> Controls
        {
            get
            {
                if (this._Controls == null)
                {
                    return null;
                }

                return this._Controls.ToList<IControl>();
            }
        }
    }

    public class Screensize : IScreensize
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public dynamic Value { get; set; }
    }

    public class Control : IControl
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("parentasset")]
        public string Parentasset { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("screensize")]
        private List<Screensize> _ScreenSize;

        public List<IScreensize> ScreenSize
        {
            get
            {
                if (this._ScreenSize == null)
                {
                    return null;
                }

                return this._ScreenSize.ToList<IScreensize>();
            }
        }
    }
}
