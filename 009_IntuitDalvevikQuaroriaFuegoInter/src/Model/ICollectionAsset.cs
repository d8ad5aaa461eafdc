/*
 * An applicable, modifiable asset whose contents are a dynamic Values object, with a label and a
 * bullet flag.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ICollectionAsset : ISimpleAsset, IApplicabilityAsset, IModifiers
    {
        dynamic Values { get; set; }

        ILabel Label { get; set; }

        bool Bulleted { get; set; }
    }
}
