/*
 * Forwards log calls to an ILog that the host sets through AppLogger; until one is set, every call
 * does nothing. Each call holds padlock while it forwards, so a swap of the logger can't happen in
 * the middle of a call and messages from different threads reach the logger one at a time.
 * Error(Exception) forwards a null message together with the exception.
 */
using System;
using System.Linq;

namespace Intuit.Analytics.Client.Internal.Helper
{
    /// <summary>
    /// Interface to consume logger from countme
    /// </summary>
    internal static class Logger
    {
        // Lock specifically for the AppLogger getter and setter.
        static readonly object padlock = new object();

        // Access is always locked.
        static ILog _logger;

        /// <summary>
        /// Write-only, so code in this class reads the logger only through the static field.
        /// </summary>
        public static ILog AppLogger
        {
            set
            {
                lock (padlock)
                {
                    _logger = value;
                }
            }
        }

        public static void Info(string message)
        {
            // The null check runs before the lock is taken, and the logger is called while the
            // lock is held.
            if (_logger != null)
            {
                lock (padlock)
                {
                    _logger.Info(message);

                }
            }
        }

        public static void Debug(string message)
        {
            if (_logger != null)
            {
                lock (padlock)
                {
                    _logger.Debug(message);
                }
            }
        }

        public static void Error(Exception exception)
        {
            // A null message is passed on, and the ILog implementation decides how to render it.
            Error(null, exception);
        }

        public static void Error(string message)
        {
            if (_logger != null)
            {
                lock (padlock)
                {
                    _logger.Error(message);
                }
            }
        }

        public static void Error(string message, Exception exception)
        {
            if (_logger != null)
            {
                lock (padlock)
                {
                    _logger.Error(message, exception);
                }
            }
        }
    }
}
