/*
 * Wraps the collection asset used as a tabular data footer.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IFooter
    {
        ICollectionAsset Asset { get; set; }
    }
}
