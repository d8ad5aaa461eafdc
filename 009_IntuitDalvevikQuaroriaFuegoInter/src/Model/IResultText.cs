/*
 * Wraps a field's result text as an untyped asset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IResultText
    {
        object Asset { get; set; }
    }
}
