using System;

namespace Intuit.Analytics.Client.Internal.Helper
{
    /// <summary>
    /// The log sink that the client hands to Logger.AppLogger.
    /// </summary>
    public interface ILog
    {
        void Info(string message);

        void Debug(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }
}
