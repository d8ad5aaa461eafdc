/*
 * An image asset that also carries a caption.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITitleImageAsset : IImageAsset, ISimpleAsset, IModifiers
    {
        ICaption Caption { get; set; }
    }
}
