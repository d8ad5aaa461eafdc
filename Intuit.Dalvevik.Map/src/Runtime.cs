namespace Intuit.Dalvevik.Map
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// A metrics event by name with its properties, for the metrics aggregator.
    /// </summary>
    public class MetricsAggregatorEventArgs : EventArgs
    {
        public MetricsAggregatorEventArgs(string eventName, IDictionary<string, string> properties)
        {
            this.EventName = eventName;
            this.Properties = properties ?? new Dictionary<string, string>();
        }

        public string EventName { get; private set; }

        public IDictionary<string, string> Properties { get; private set; }
    }

    /// <summary>
    /// A part that is asked before the application shuts down, and told when it does.
    /// </summary>
    public interface IShutdownAware
    {
        bool CanShutdown();

        void Shutdown();
    }

    public static class RuntimeMode
    {
        public static bool IsInDebugMode()
        {
            return Debugger.IsAttached;
        }
    }

    public static class PathFinder
    {
        /// <summary>
        /// The path relative to the folder of the calling assembly, made absolute.
        /// </summary>
        public static string CombineWithAbsolutePathOfCallingAssembly(string relativePath)
        {
            string folder = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            return Path.GetFullPath(Path.Combine(folder, relativePath));
        }

        public static string GetLongFileNameFromShort(string path)
        {
            return string.IsNullOrEmpty(path) ? path : Path.GetFullPath(path);
        }
    }

    /// <summary>
    /// Named timers, in milliseconds.
    /// </summary>
    public static class PerformanceTracking
    {
        private static readonly Dictionary<string, Stopwatch> timers = new Dictionary<string, Stopwatch>();

        public static void Start(string name)
        {
            lock (timers)
            {
                timers[name] = Stopwatch.StartNew();
            }
        }

        public static void RestartTimer(string name)
        {
            Start(name);
        }

        /// <summary>
        /// Stops the timer and returns its time (0 when it was not started).
        /// </summary>
        public static long Stop(string name)
        {
            lock (timers)
            {
                Stopwatch watch;
                if (!timers.TryGetValue(name, out watch))
                {
                    return 0;
                }

                watch.Stop();
                timers.Remove(name);
                return watch.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// The time since the timer was started, leaving it running.
        /// </summary>
        public static long SessionElapsedTime(string name)
        {
            lock (timers)
            {
                Stopwatch watch;
                return timers.TryGetValue(name, out watch) ? watch.ElapsedMilliseconds : 0;
            }
        }
    }
}
