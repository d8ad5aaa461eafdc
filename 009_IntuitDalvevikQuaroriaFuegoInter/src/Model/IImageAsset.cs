/*
 * An image asset whose source, MIME type and size sit in its metadata.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IImageAsset : ISimpleAsset, IModifiers
    {
        IImageMetadata MetaData { get; set; }
    }
}
