/*
 * Exposes a binding key that implementers only need to read.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IInputBinding
    {
        string Binding { get; }
    }
}
