/*
 * Wraps a label as a simple text asset, unlike ILabel, whose asset is untyped.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISimpleLabel
    {
        ISimpleTextAsset Asset { get; set; }
    }
}
