/*
 * The result of a navigation action: status and message strings, outcome data and a view
 * definition.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface INavigationActionResult
    {
        INavigationActionResultData Data { get; set; }

        string Status { get; set; }

        string Message { get; set; }

        IViewDefinition ViewDefinition { get; set; }
    }
}
