/*
 * Wraps one untyped form asset listed in covered forms.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IForm
    {
        object Asset { get; set; }
    }
}
