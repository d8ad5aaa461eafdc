/*
 * Wraps the text asset used as a separator.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISeparator
    {
        ISimpleTextAsset Asset { get; set; }
    }
}
