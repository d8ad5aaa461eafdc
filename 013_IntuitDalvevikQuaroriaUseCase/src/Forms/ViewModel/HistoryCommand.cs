namespace Intuit.Dalvevik.Quaroria.UseCase.Forms.ViewModel
{
    using System.Collections.Generic;

    /// <summary>
    /// The forms opened, in the order they were last shown: when a form closes, the one before it
    /// is shown again.
    /// </summary>
    public class HistoryCommand
    {
        private readonly List<string> history = new List<string>();

        /// <summary>
        /// Makes the form the last one shown.
        /// </summary>
        public void AddToHistory(string formAddress)
        {
            this.history.Remove(formAddress);
            this.history.Add(formAddress);
        }

        public void RemoveFromHistory(string formAddress)
        {
            this.history.Remove(formAddress);
        }

        /// <summary>
        /// The form shown last, or null when none is open.
        /// </summary>
        public string GetTheLastFormInHistory()
        {
            return this.history.Count == 0 ? null : this.history[this.history.Count - 1];
        }
    }
}
