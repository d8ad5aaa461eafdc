/*
 * Wraps an input group asset; it is the type of a multi input asset's Value.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IInputGroup
    {
        IInputGroupAsset Asset { get; set; }
    }
}
