using System;

namespace Intuit.Dalvevik.LoggerWindows
{
    /// <summary>
    /// Wraps a tag and message into a LoggerObject and sends it as a JSON cloud entry with a fixed
    /// level name.
    /// </summary>
    public static class LoggerUtil
    {
        #region Util Methods
        /// <summary>
        /// Logs the fatal log.
        /// At the end log_cloud will be called
        /// </summary>
        /// <param name="tag">Tag used for log</param>
        /// <param name="message">Message to log</param>
        public static void CloudLoggingFatal(String tag, Object message)
        {
            // The level name is stored as given in levelName; "FATAL" here becomes
            // {"levelName":"FATAL"} in the sent entry.
            CloudLogging(tag, "FATAL", message);
        }

        /// <summary>
        /// Logs the info log.
        /// </summary>
        /// <param name="tag">Tag used for log</param>
        /// <param name="message">Message to log</param>
        public static void CloudLoggingInfo(String tag, Object message)
        {
            CloudLogging(tag, "INFO", message);
        }

        /// <summary>
        /// Logs the debug log.
        /// </summary>
        /// <param name="tag">Tag used for log</param>
        /// <param name="message">Message to log</param>
        public static void CloudLoggingDebug(String tag, Object message)
        {
            CloudLogging(tag, "DEBUG", message);
        }

        /// <summary>
        /// Logs the error log.
        /// At the end log_cloud will be called
        /// </summary>
        /// <param name="tag">Tag used for log</param>
        /// <param name="message">Message to log</param>
        public static void CloudLoggingError(String tag, Object message)
        {
            CloudLogging(tag, "ERROR", message);
        }

        /// <summary>
        /// Logs the warning log.
        /// </summary>
        /// <param name="tag">Tag used for log</param>
        /// <param name="message">Message to log</param>
        public static void CloudLoggingWarn(String tag, Object message)
        {
            CloudLogging(tag, "WARN", message);
        }
        #endregion Util Methods

        #region Private methods
        /// <summary>
        /// All public helpers go through here, so every level follows the same path: build the
        /// object, serialize it, call Cloud. A null tag or message is passed on into the object
        /// unchecked.
        /// </summary>
        private static void CloudLogging(String tag, String levelName, Object message)
        {
            LoggerObject loggerObject = new LoggerObject(tag, levelName, message);
            loggerObject.CloudLooging();
        }
        #endregion
    }
}
