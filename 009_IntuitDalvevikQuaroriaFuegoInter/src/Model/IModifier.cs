/*
 * A modifier with a type, a string value and metadata.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IModifier
    {
        string Type { get; set; }

        IMetaData MetaData { get; set; }

        string Value { get; set; }
    }
}
