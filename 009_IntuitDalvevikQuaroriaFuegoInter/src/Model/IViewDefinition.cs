/*
 * Holds a view's status and message strings with the data describing its group.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IViewDefinition
    {
        string Status { get; set; }

        IData Data { get; set; }

        string message { get; set; }
    }
}
