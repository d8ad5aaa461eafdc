/*
 * Adds an optional caption, read from "caption", to the inherited image data; the Caption setter
 * accepts only the concrete Caption type or null.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class TitleImageAsset : ImageAsset, ITitleImageAsset
    {
        [JsonProperty("caption")]
        private Caption _Caption;
        public ICaption Caption
        {
            get { return _Caption; }
            set { _Caption = (Caption)value; }
        }
    }
}
