/*
 * Holds a navigation result's type, outcome and screen id strings.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface INavigationActionResultData
    {
        string Type { get; set; }

        string Outcome { get; set; }

        string ScreenID { get; set; }
    }
}
