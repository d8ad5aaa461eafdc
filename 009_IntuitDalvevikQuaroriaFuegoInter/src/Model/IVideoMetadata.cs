/*
 * Adds a duration, held as a string, to simple media metadata.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IVideoMetadata : ISimpleMetadata
    {
        string Duration { get; set; }
    }
}
