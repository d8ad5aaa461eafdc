/*
 * Wraps one tabular data row as a field collection asset.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IRow
    {
        IFieldCollectionAsset Asset { get; set; }
    }
}
