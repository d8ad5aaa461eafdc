/*
 * Carries an action's metadata as a single type string.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IAcitonMetaData
    {
        string Type { get; set; }
    }
}
