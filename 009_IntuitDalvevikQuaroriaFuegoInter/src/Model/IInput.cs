/*
 * Wraps one input asset under an Asset property.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IInput
    {
        IInputAsset Asset { get; set; }
    }
}
