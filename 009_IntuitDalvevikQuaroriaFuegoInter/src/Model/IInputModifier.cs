/*
 * A modifier that also carries a maximum line count, held as a string.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IInputModifier : IModifier
    {
        string MaxLines { get; set; }
    }
}
