/*
 * Wraps a tip as an untyped asset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITip
    {
        object Asset { get; set; }
    }
}
