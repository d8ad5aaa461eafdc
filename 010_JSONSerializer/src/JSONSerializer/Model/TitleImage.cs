/*
 * Holds the title image's "asset" as a concrete TitleImageAsset so deserialization has a class to
 * create; the setter's cast admits only that type or null.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class TitleImage : ITitleImage
    {
        [JsonProperty("asset")]
        private TitleImageAsset _Asset;

        public ITitleImageAsset Asset
        {
            get { return _Asset; }
            set { _Asset = (TitleImageAsset)value; }
        }
    }
}
