using System;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    // Helper class to encapsulate the calculator paste event args.
    public class CalculatorPasteEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor does nothing but save the boolean for if the calculator executes the paste.
        /// </summary>
        /// <param name="executeCommand">
        /// Indicates whether the calculator is to execute the paste command or to set paste value and not execute the paste
        /// </param>
        public CalculatorPasteEventArgs(bool executeCommand)
        {
            // Fixed at construction, since the property has no setter.
            myIsExecuteCommand = executeCommand;
        }

        /// <summary>
        /// Property for indicating if the paste is to be executed by the Calculator
        /// </summary>
        public bool IsCommandExecute
        {
            get { return myIsExecuteCommand; }
        }

        /// <summary>
        /// Property for the paste value.  This is used by the Calculator to set the value to paste into
        /// the Field Entry rather than calling Clipboard.GetData
        /// </summary>
        public string PasteValue
        {
            get { return myPasteValue; }
            set { myPasteValue = value; }
        }

        private bool myIsExecuteCommand = false;

        /// <summary>
        /// Null until the calculator supplies a value. A handler should treat null as "no value
        /// given" rather than as an empty paste.
        /// </summary>
        private string myPasteValue = null;
    }
}
