/*
 * Adds a "duration" string, kept as text and not parsed, to the inherited metadata.
 */
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Newtonsoft.Json;

namespace JSONSerializer.Model
{
    public class VideoMetadata : SimpleMetadata, IVideoMetadata
    {
        [JsonProperty("duration")]
        public string Duration { get; set; }
    }
}
