/*
 * Video asset combining an optional label, video metadata and modifiers from JSON. Label and
 * metadata sit in concrete private fields so Json.NET can create them; their setters cast and
 * throw for other implementations.
 */
using System.Collections.Generic;
using System.Linq;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class VideoAsset : SimpleAsset, IVideoAsset
    {
        [JsonProperty("label")]
        private Label _Label;
        public ILabel Label
        {
            get { return _Label; }
            set { _Label = (Label)value; }
        }

        [JsonProperty("metaData")]
        private VideoMetadata _MetaData;
        public IVideoMetadata MetaData
        {
            get { return _MetaData; }
            set { _MetaData = (VideoMetadata)value; }
        }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;
        public List<IModifier> Modifiers
        {
            // Returns null if the JSON had no "modifiers", otherwise a fresh copy on each read;
            // the setter below discards assignments.
            get
            {
                if (_Modifiers == null)
                    return null;
                return _Modifiers.ToList<IModifier>();
            }
            set { ;}
        }
    }
}
