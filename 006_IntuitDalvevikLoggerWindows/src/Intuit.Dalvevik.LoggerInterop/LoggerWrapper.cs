using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Intuit.Dalvevik.LoggerInterop
{
    /// <summary>
    /// The logger back end under WindowsLogger, written for this build. Each entry goes to one log
    /// file in the temp folder with its time, level and the properties set so far. Cloud entries
    /// go, once consent is given, to a second local file in place of the log server.
    /// </summary>
    public static class LoggerWrapper
    {
        private static readonly object _syncObj = new object();
        private static readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private static bool _consent;

        public static void SetConsent(bool consent)
        {
            lock (_syncObj)
            {
                _consent = consent;
            }
        }

        public static void set_properties(string key, string value)
        {
            lock (_syncObj)
            {
                _properties[key] = value;
            }
        }

        public static void log_cloud(string message)
        {
            lock (_syncObj)
            {
                if (_consent)
                {
                    Write("Intuit.Dalvevik.Cloud.log", "CLOUD", message);
                }
            }
        }

        public static void log_critical(string message) { Log("CRITICAL", message); }

        public static void log_debug(string message) { Log("DEBUG", message); }

        public static void log_fatal_error(string message) { Log("FATAL", message); }

        public static void log_info(string message) { Log("INFO", message); }

        public static void log_verbose(string message) { Log("VERBOSE", message); }

        public static void log_warning(string message) { Log("WARNING", message); }

        public static void log_error(string message) { Log("ERROR", message); }

        private static void Log(string level, string message)
        {
            lock (_syncObj)
            {
                Write("Intuit.Dalvevik.log", level, message);
            }
        }

        private static void Write(string fileName, string level, string message)
        {
            string properties = string.Join(";", _properties.Select(p => p.Key + "=" + p.Value));
            File.AppendAllText(Path.Combine(Path.GetTempPath(), fileName),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " [" + properties + "] " + message + Environment.NewLine);
        }
    }
}
