namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    /// <summary>
    /// Shows help: a topic of a kind, in the help pane or as a popup, for the interview or forms mode.
    /// </summary>
    public interface IHelpService
    {
        void DisplayHelp(HelpType type, string screenId, bool popupHelp, bool isFormsMode);
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    using Intuit.Dalvevik.Quaroria.Kernel;

    /// <summary>
    /// The help service: asks the help display, which listens for DisplayHelp.DisplayHelpNotification
    /// on the services' event mediator, to show a topic.
    /// </summary>
    public class HelpService : IHelpService, IHelp
    {
        private static readonly HelpService instance = new HelpService();

        public static HelpService Instance
        {
            get { return instance; }
        }

        public void DisplayHelp(HelpType type, string screenId)
        {
            this.DisplayHelp(type, screenId, false, false);
        }

        public void DisplayHelp(HelpType type, string screenId, bool showPopup)
        {
            this.DisplayHelp(type, screenId, showPopup, false);
        }

        public void DisplayHelp(HelpType type, string screenId, bool popupHelp, bool isFormsMode)
        {
            DisplayHelpEventArgs args = new DisplayHelpEventArgs { Type = type, ScreenId = screenId, PopupHelp = popupHelp, IsFormsMode = isFormsMode };
            ServiceMediator.EventMediator.Publish(Intuit.Dalvevik.Quaroria.Service.Help.DisplayHelp.DisplayHelpNotification, this, args);
        }
    }
}
