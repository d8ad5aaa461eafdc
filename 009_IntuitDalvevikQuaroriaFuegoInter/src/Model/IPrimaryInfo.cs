/*
 * Wraps primary info content as an untyped asset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IPrimaryInfo
    {
        object Asset { get; set; }
    }
}
