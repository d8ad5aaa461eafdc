/*
 * Routes console-style log calls to the shared Logger: a plain string is logged at trace level,
 * while other values and the two-argument form are logged at info level.
 */
using System;
using Intuit.Dalvevik.ServiceBusWindows.Logging;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    public class ConsoleController
    {
        public void log(String message)
        {
            Logger.Trace(message);
        }

        /// <summary>
        /// Any non-string value is turned into text with its ToString result before it is logged.
        /// </summary>
        public void log(dynamic message)
        {
            Logger.Info(message.ToString() as String);
        }

        public void log(String level, String message)
        {
            Logger.Info(message);
        }
    }
}
