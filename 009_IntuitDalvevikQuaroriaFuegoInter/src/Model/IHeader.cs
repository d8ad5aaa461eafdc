/*
 * Wraps the collection asset used as a tabular data header.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IHeader
    {
        ICollectionAsset Asset { get; set; }
    }
}
