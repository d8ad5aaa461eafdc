/*
 * Extends SimpleAsset with image metadata and a list of modifiers, both kept as concrete types.
 */
namespace JSONSerializer.Model
{
    using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Linq;

    public class ImageAsset : SimpleAsset, IImageAsset
    {
        [JsonProperty("metaData")]
        private ImageMetadata _MetaData;

        public IImageMetadata MetaData
        {
            get { return this._MetaData; }
            set { this._MetaData = (ImageMetadata)value; }
        }

        [JsonProperty("modifiers")]
        private List<Modifier> _Modifiers;

        public List<IModifier> Modifiers
        {
            get
            {
                if (this._Modifiers == null)
                {
                    return null;
                }

                return this._Modifiers.ToList<IModifier>();
            }

            // Assignment appends: items are added to any already stored, and the list is created
            // first if needed, so assigning twice keeps both sets. A null value throws
            // NullReferenceException in the loop, and an item that is not a Modifier throws
            // InvalidCastException.
            set
            {
                if (this._Modifiers == null)
                {
                    this._Modifiers = new List<Modifier>();
                }

                foreach (IModifier modifier in value)
                {
                    this._Modifiers.Add((Modifier)modifier);
                }
            }
        }
    }
}
