/*
 * Holds dynamic child values and a bullet flag; its Applicability restates the member from
 * IApplicabilityAsset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ICompositeAsset : ISimpleAsset, IApplicabilityAsset
    {
        dynamic Values { get; set; }

        string Applicability { get; set; }

        bool Bulleted { get; set; }
    }
}
