using System;
using System.Collections.Generic;
using Intuit.Dalvevik.LoggerInterop;

namespace Intuit.Dalvevik.LoggerWindows
{
    /// <summary>
    /// Public interface for logger used in windows
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Initialize all properties
        /// </summary>
        /// <param name="props">Dictionay of Key value pairs</param>
        void Initialize(Dictionary<String, String> props);

        /// <summary>
        /// Log for Information level
        /// </summary>
        /// <param name="message">message to log</param>
        void Info(Object message);

        /// <summary>
        /// Log for warning 
        /// </summary>
        /// <param name="message">message to log</param>
        void Warn(Object message);

        /// <summary>
        /// Log for critical level
        /// </summary>
        /// <param name="message">message to log</param>
        void Critical(Object message);

        /// <summary>
        /// Log for fatal level
        /// </summary>
        /// <param name="message">message to log</param>
        void Fatal(Object message);

        /// <summary>
        /// Log for debug level
        /// </summary>
        /// <param name="message">message to log</param>
        void Debug(Object message);

        /// <summary>
        /// Log for verbose level
        /// </summary>
        /// <param name="message">message to log</param>
        void Verbose(Object message);

        /// <summary>
        /// Log for Cloud based logging
        /// </summary>
        /// <param name="message">message to log</param>
        void Cloud(Object message);

        /// <summary>
        /// Log for error level
        /// </summary>
        /// <param name="message">message to log</param>
        void Error(Object message);

        /// <summary>
        /// Initialize with consent
        /// </summary>
        /// <param name="consent">true/false value for consent</param>
        void SetConsent(bool consent);
    }
}
