/*
 * Identifies an asset and carries its applicability as a string.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IApplicabilityAsset
    {
        string Id { get; set; }

        string Applicability { get; set; }
    }
}
