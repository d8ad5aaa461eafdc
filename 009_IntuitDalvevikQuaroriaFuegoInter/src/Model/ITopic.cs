/*
 * Wraps one untyped topic asset listed in covered topics.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITopic
    {
        object Asset { get; set; }
    }
}
