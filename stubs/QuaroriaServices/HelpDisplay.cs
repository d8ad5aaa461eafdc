// Stand-in for the help pane (the interview's help display, not among these parts) and the online help content it shows: it tells which topic was asked for.
namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    using System;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Map.UI;
    using Intuit.Dalvevik.Quaroria.Kernel;
    using Intuit.Dalvevik.Quaroria.UseCase;

    public static class HelpDisplay
    {
        /// <summary>Listens for the help service's requests on the services' event mediator.</summary>
        public static void Start()
        {
            ServiceMediator.EventMediator.Subscribe(DisplayHelp.DisplayHelpNotification, Show);
        }

        private static void Show(object sender, EventArgs e)
        {
            DisplayHelpEventArgs help = (DisplayHelpEventArgs)e;
            Logger.Instance().Info("Help " + help.Type + " " + help.ScreenId);
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, sender,
                new AlertEventArgs("Help topic " + help.ScreenId + " (" + help.Type + "): the help content is not installed here.", MessageBoxButtons.OK, MessageBoxIcon.Information));
        }
    }
}
