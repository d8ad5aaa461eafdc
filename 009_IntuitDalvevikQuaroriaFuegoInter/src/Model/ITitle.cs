/*
 * Wraps a group's title as an untyped asset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITitle
    {
        object Asset { get; set; }
    }
}
