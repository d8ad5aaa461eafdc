namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Bool event arguments.
    /// </summary>
    public class BoolEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the BoolEventArgs class.
        /// </summary>
        public BoolEventArgs(bool state)
        {
            // State has no fixed meaning of its own; it is read by whatever command or event key
            // it travels with.
            this.State = state;
        }

        /// <summary>
        /// Gets or sets the state carried by this
        ///  <see cref="Intuit.Dalvevik.Quaroria.UseCase.BoolEventArgs"/>.
        /// </summary>
        public bool State { get; set; }
    }
}
