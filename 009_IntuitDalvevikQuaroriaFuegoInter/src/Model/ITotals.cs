/*
 * Wraps the summary total of a summary collection.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ITotals
    {
        ISummaryTotal Asset { get; set; }
    }
}
