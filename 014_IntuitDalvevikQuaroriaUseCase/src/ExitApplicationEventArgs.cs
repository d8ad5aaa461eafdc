namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System; 

    /// <summary>
    /// Carries only HardExit, which is false unless a caller sets it after construction.
    /// </summary>
    public class ExitApplicationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ExitApplicationEventArgs class.
        /// </summary>
        public ExitApplicationEventArgs()
        {
            this.HardExit = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="Intuit.Dalvevik.Quaroria.UseCase.ExitApplicationEventArgs"/> will perform
        /// the exit immediately without doing the fake out windows messages.
        /// </summary>
        public bool HardExit { get; set; }
    }
}
