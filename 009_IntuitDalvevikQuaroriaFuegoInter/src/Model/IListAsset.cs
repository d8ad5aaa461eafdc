/*
 * A list asset with dynamic values and metadata naming the list type. Applicability restates the
 * inherited member.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IListAsset : ISimpleAsset, IApplicabilityAsset, IModifiers
    {
        dynamic Values { get; set; }

        IListMetadata MetaData { get; set; }

        string Applicability { get; set; }
    }
}
