/*
 * Wraps an untyped asset holding extra information for a field or choice.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IAdditionalInfo
    {
        object Asset { get; set; }
    }
}
