/*
 * A modifiable text asset with a string value and a bullet flag.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITextAsset : ISimpleAsset, IModifiers
    {
        string Value { get; set; }

        bool Bulleted { get; set; }
    }
}
