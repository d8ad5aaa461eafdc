/*
 * Shows help of a HelpType for a screen id, optionally as a popup.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    public interface IHelp
    {
        void DisplayHelp(HelpType type, string screenId, bool showPopup);

    }
}
