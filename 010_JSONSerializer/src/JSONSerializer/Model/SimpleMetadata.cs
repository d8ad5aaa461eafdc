/*
 * SimpleMetadata holds a MIME type, a reference and a source. ImageMetadata adds width and height
 * as nullable doubles, which stay null when absent from the JSON.
 */
namespace JSONSerializer.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using Newtonsoft.Json;

    public class SimpleMetadata : ISimpleMetadata
    {
        /// <summary>
        /// The attribute is needed because the hyphenated key "mime-type" cannot be a C# property
        /// name.
        /// </summary>
        [JsonProperty("mime-type")]
        public string MimeType { get; set; }

        [JsonProperty("ref")]
        public string Ref { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }
    }

    public class ImageMetadata : SimpleMetadata, IImageMetadata
    {
        [JsonProperty("width")]
        public double? Width { get; set; }

        [JsonProperty("height")]
        public double? Height { get; set; }
    }
}
