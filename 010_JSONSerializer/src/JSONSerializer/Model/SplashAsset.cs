/*
 * Wraps the splash image under "asset"; Json.NET builds an ImageAsset into the private field,
 * while callers see it only as IImageAsset.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class SplashAsset : ISplashAsset
    {
        [JsonProperty("asset")]
        private ImageAsset _Asset;

        public IImageAsset Asset
        {
            get { return _Asset; }
            set { _Asset = (ImageAsset)value; }
        }
    }
}
