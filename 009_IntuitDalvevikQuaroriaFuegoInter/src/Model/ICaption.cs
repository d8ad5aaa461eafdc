/*
 * Wraps the text asset used as a title image's caption.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ICaption
    {
        ISimpleTextAsset Asset { get; set; }
    }
}
