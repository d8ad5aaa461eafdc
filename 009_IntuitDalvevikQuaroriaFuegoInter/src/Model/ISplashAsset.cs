/*
 * Wraps the image asset of a splash collection.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISplashAsset
    {
        IImageAsset Asset { get; set; }
    }
}
