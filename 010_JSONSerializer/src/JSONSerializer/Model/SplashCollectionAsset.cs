/*
 * Groups a splash image asset with untyped "values" and an "applicability" string, each mapped
 * from the JSON key of that name; the Splash setter only accepts a SplashAsset or null.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;
using System;

namespace JSONSerializer.Model
{
    public class SplashCollectionAsset : SimpleAsset, ISplashCollectionAsset, IApplicabilityAsset
    {
        /// <summary>
        /// Typed as object, so the values keep whatever JSON shape arrives instead of binding to a
        /// model class.
        /// </summary>
        [JsonProperty("values")]
        public Object Values { get; set; }

        [JsonProperty("splash")]
        private SplashAsset _Splash;
        public ISplashAsset Splash
        {
            get { return _Splash; }
            set { _Splash = (SplashAsset)value; }
        }

        [JsonProperty("applicability")]
        public string Applicability { get; set; }
    }
}
