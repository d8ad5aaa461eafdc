/*
 * A tip asset whose values are dynamic rather than object.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IiTipAsset : ISimpleAsset
    {
        dynamic Values { get; set; }
    }
}
