namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Command interface for communicating with the use case dll using command mediator.
    /// </summary>
    public interface IUseCaseCommandInterface
    {
        /// <summary>
        /// Determines whether this instance can execute the specified messageKey.
        /// </summary>
        /// <param name="messageKey">The message key.</param>
        /// <param name="args">Event args.</param>
        /// <returns>True if the command can be executed. Otherwise false.</returns>
        bool CanExecute(string messageKey, EventArgs args);

        /// <summary>
        /// Executes the specified messageKey.
        /// </summary>
        /// <param name="messageKey">The messageKey.</param>
        /// <param name="args">Args.</param>
        /// <returns>True if successfully executed. Otherwise false.</returns>
        bool Execute(string messageKey, EventArgs args);
    }
}
