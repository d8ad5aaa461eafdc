/*
 * Reports, read-only, whether a required field is still missing a value.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IRequiredFieldAsset
    {
        bool IsRequiredFieldMissing { get; }
    }
}
