/*
 * Wraps one summary field inside a summary group's values.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISummaryGroupValue
    {
        ISummaryField Asset { get; set; }
    }
}
