/*
 * A modifiable simple asset whose text is a single string value.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISimpleTextAsset : ISimpleAsset, IModifiers
    {
        string Value { get; set; }
    }
}
