/*
 * Wraps the summary collection asset of a group.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummary
    {
        ISummaryCollection Asset { get; set; }
    }
}
