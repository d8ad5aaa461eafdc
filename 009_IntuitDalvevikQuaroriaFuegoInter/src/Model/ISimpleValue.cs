/*
 * Wraps a value as a simple text asset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISimpleValue
    {
        ISimpleTextAsset Asset { get; set; }
    }
}
