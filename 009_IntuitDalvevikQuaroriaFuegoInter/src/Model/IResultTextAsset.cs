/*
 * A text asset with applicability; Applicability restates the IApplicabilityAsset member.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IResultTextAsset : ITextAsset, ISimpleAsset, IModifiers, IApplicabilityAsset
    {
        string Applicability { get; set; }
    }
}
