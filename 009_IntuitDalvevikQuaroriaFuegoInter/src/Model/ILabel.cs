/*
 * Wraps a label's asset as an untyped object.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ILabel
    {
        object Asset { get; set; }
    }
}
