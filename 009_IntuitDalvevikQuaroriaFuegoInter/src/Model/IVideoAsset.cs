/*
 * A labelled video asset whose metadata adds a duration.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IVideoAsset : ISimpleAsset, IModifiers
    {
        ILabel Label { get; set; }

        IVideoMetadata MetaData { get; set; }
    }
}
