/*
 * Wraps a group's title image asset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITitleImage
    {
        ITitleImageAsset Asset { get; set; }
    }
}
