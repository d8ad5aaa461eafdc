/*
 * Static facade that forwards each severity call to one swappable ILogger, which starts as a
 * DefaultLogger. The current instance is read and replaced under a lock, so a swap made through
 * SetInstance is seen by later calls on every thread. The call on the instance itself runs outside
 * that lock. SetInstance rejects null, so the forwarding methods never get a null instance.
 */
using System;
using System.Diagnostics;

namespace Intuit.Dalvevik.ServiceBusWindows.Logging
{
    class Logger
    {
        private static object _syncObj = new object();

        private static ILogger _iLoggerInstance = new DefaultLogger();
        private static ILogger LoggerInstance
        {
            get
            {
                lock (_syncObj)
                {
                    return _iLoggerInstance;
                }
            }
            set
            {
                lock (_syncObj)
                {
                    _iLoggerInstance = value;
                }
            }
        }

        /// <summary>
        /// The private constructor stops instances from being created, so only the static members
        /// are used.
        /// </summary>
        private Logger()
        {
        }

        /// <summary>
        /// Reached from ServiceBus.SetLogger; the new instance serves every later call, including
        /// calls already in progress that have not yet read it.
        /// </summary>
        internal static void SetInstance(ILogger loggerInstance)
        {
            if (loggerInstance == null)
            {
                throw new ArgumentNullException("loggerInstance", "null instance being set to logger");
            }
            LoggerInstance = loggerInstance;
        }

        internal static void Debug(object message)
        {
            LoggerInstance.Debug(message);
        }

        internal static void Error(object message)
        {
            LoggerInstance.Error(message);
        }

        internal static void Fatal(object message)
        {
            LoggerInstance.Fatal(message);
        }

        internal static void Info(object message)
        {
            LoggerInstance.Info(message);
        }

        internal static void Trace(object message)
        {
            LoggerInstance.Trace(message);
        }

        internal static void Warn(object message)
        {
            LoggerInstance.Warn(message);
        }
    }
}
