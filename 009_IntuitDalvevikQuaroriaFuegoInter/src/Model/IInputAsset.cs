/*
 * A field asset with a placeholder string, input modifiers and metadata.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IInputAsset : IFieldAsset, ISimpleAsset, IInputModifiers
    {
        string Placeholder { get; set; }

        IMetaData MetaData { get; set; }
    }
}
