/*
 * Wraps one summary group inside a summary collection's values.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummaryCollectionValue
    {
        ISummaryGroup Asset { get; set; }
    }
}
