namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class is used by EasyStep to allow for expansion of
    /// Actions related to EasyStep related buttons (this is part
    /// of the Generic Action Handler)
    /// </summary>
    public interface IGenericActions
    {
        /// <summary>
        /// Button handlers are keyed by action name; a handler gets the button id and key/value
        /// pairs and returns a string.
        /// </summary>
        void AddButtonHandler(string action, Func<int, Dictionary<string, string>, string> handler);

        void RemoveButtonHandler(string action);

        void RemoveAllButtonHandlers();

        /// <summary>
        /// Runs the button handler registered under this action name.
        /// </summary>
        string ExecuteButtonAction(string action, int id, Dictionary<string, string> kvp);

        /// <summary>
        /// Step handlers are a separate registry from button handlers, so removing one kind leaves
        /// the other in place.
        /// </summary>
        void AddStepHandler(string action, Func<Dictionary<string, string>, GenericStepResult> handler);

        void RemoveStepHandler(string action);

        void RemoveAllStepHandlers();

        GenericStepResult ExecuteStepAction(string action, Dictionary<string, string> keyValues);
    }
}
