using System;
using Intuit.Dalvevik.Quaroria.UseCase;
using Intuit.Dalvevik.Quaroria.Service.Reporter;
using Intuit.Dalvevik.Quaroria.Service.Reporter.Reporter.WPF;
using Intuit.Dalvevik.Map.UI.Wpf;

namespace Intuit.Dalvevik.Quaroria.UseCase.Help
{
    /// <summary>
    /// Handles the command of displaying Feedback Dialog.
    /// </summary>
    public class FeedbackUseCaseController
    {
        /// <summary>
        /// Constructor is used to register method to the mediator.
        /// </summary>
        public FeedbackUseCaseController()
        {
            // Subscribing in the constructor means Feedback commands are only handled once an
            // instance of this class has been created.
            UseCaseMeditor.CommandMediator.Subscribe(UseCaseCommands.Feedback, OnFeedback);
        }

        /// <summary>
        /// This method is called in response to the Feedback command.
        /// </summary>
        /// <param name="sender">object that is sending.  Usually an object reference, like 'this'</param>
        /// <param name="args">value to be communicated</param>
        /// <returns>Always returns true.</returns>
        private object OnFeedback(object sender, EventArgs args)
        {
            // Args of any other type are ignored without a dialog, yet true is still returned to
            // the publisher.
            FeedbackEventArgs feedbackArgs = args as FeedbackEventArgs;
            if (feedbackArgs != null)
            {

                FeedbackView feedbackView = new FeedbackView(feedbackArgs.StartContext, feedbackArgs.HelpContext);
                WpfDialogPromptProxy dialogPromptProxyFeedback = new WpfDialogPromptProxy(feedbackView);

                var mediator = UseCaseMeditor.CommandMediator;
                // The dialog is not shown here; it is passed on to the DialogPrompt handler
                // through the mediator.
                mediator.Publish(UseCaseCommands.DialogPrompt, dialogPromptProxyFeedback, new EventArgs());
            }

            return true;

        }

    }

}
