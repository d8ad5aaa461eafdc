/*
 * Wraps the untyped asset that holds a group's fields.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IFields
    {
        object Asset { get; set; }
    }
}
