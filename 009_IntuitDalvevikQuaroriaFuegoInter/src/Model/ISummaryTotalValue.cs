/*
 * Wraps one summary item inside a summary total's values.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummaryTotalValue
    {
        ISummaryItem Asset { get; set; }
    }
}
