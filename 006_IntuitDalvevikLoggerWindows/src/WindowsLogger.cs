using System;
using System.Collections.Generic;
using Intuit.Dalvevik.LoggerInterop;
using Newtonsoft.Json;

namespace Intuit.Dalvevik.LoggerWindows
{
    /// <summary>
    /// WindowsLogger class for WindowOS platform
    /// </summary>
    public class WindowsLogger : ILogger
    {
        /// <summary>
        /// Created lazily on first access and kept for the life of the process; the private
        /// constructor leaves this property as the only way to get an instance.
        /// </summary>
        private static ILogger _windowsLogger;
        private static Object _syncObj = new object();
        /// <summary>
        /// Shared WindowsLogger instance
        /// </summary>
        public static ILogger WindowsLoggerInstance
        {
            get
            {
                // The lock makes the null check and creation one step, so threads reaching the
                // getter together share one instance.
                lock(_syncObj)
                {
                    if (_windowsLogger == null)
                    {
                        _windowsLogger = new WindowsLogger();
                    }
                }
                
                return _windowsLogger;
            }
        }

        private WindowsLogger()
        { }

        /// <summary>
        /// Initialize with consent
        /// </summary>
        /// <param name="consent">true/false value for consent</param>
        public void SetConsent(bool consent)
        {
            LoggerWrapper.SetConsent(consent);
        }

        /// <summary>
        /// Initialize all properties
        /// </summary>
        /// <param name="props">List of properties as a dictionary</param>
        public void Initialize(Dictionary<String, String> props)
        {
            // Any exception from a property stops the loop, and it is swallowed, so entries after
            // a failing one are not set and the caller is not told. This includes a null props
            // dictionary.
            try
            {
                foreach (KeyValuePair<String, String> entry in props)
                {
                    SetProperties(entry.Key, entry.Value);
                }
            }
            catch {}

        }

        /// <summary>
        /// Log for Cloud based logging
        /// </summary>
        /// <param name="message">message to log</param>
        public void Cloud(Object message)
        {
            // ToString is called on the message before the native call, so a null message throws
            // NullReferenceException here. The same holds for every level method below.
            LoggerWrapper.log_cloud(message.ToString());
        }

        /// <summary>
        /// Log for critical levle
        /// </summary>
        /// <param name="message">message to log</param>
        public void Critical(Object message)
        {
            LoggerWrapper.log_critical(message.ToString());
        }

        /// <summary>
        /// Log for debug level
        /// </summary>
        /// <param name="message">message to log</param>
        public void Debug(Object message)
        {
            LoggerWrapper.log_debug(message.ToString());
        }

        /// <summary>
        /// Log for fatal level
        /// </summary>
        /// <param name="message">message to log</param>
        public void Fatal(Object message)
        {
            LoggerWrapper.log_fatal_error(message.ToString());
        }

        /// <summary>
        /// Log for Information level
        /// </summary>
        /// <param name="message">message to log</param>
        public void Info(Object message)
        {
            LoggerWrapper.log_info(message.ToString());
        }

        /// <summary>
        /// Log for verbose level
        /// </summary>
        /// <param name="message">message to log</param>
        public void Verbose(Object message)
        {
            LoggerWrapper.log_verbose(message.ToString());
        }

        /// <summary>
        /// Log for warning level
        /// </summary>
        /// <param name="message">message to log</param>
        public void Warn(Object message)
        {
            LoggerWrapper.log_warning(message.ToString());
        }

        /// <summary>
        /// Log for error level
        /// </summary>
        /// <param name="message">message to log</param>
        public void Error(Object message)
        {
            LoggerWrapper.log_error(message.ToString());
        }

        /// <summary>
        /// Set property based on key and value
        /// </summary>
        /// <param name="key">key for dictionary</param>
        /// <param name="value">value for dictionary</param>
        public void SetProperties(Object key, Object value)
        {
            // Both key and value are turned into strings, so a null key or value throws; inside
            // Initialize that exception is swallowed.
            LoggerWrapper.set_properties(key.ToString(), value.ToString());
        }
    }
}
