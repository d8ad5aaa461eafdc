/*
 * A tip asset whose values are an untyped object.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITipAsset : ISimpleAsset
    {
        object Values { get; set; }
    }
}
