using System;

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    /// <summary>
    /// Updater plugins must implement classes derived from
    /// this abstract class in order to be invoked as an updater.
    /// </summary>
    [Serializable]
    public abstract class ServicePlugin
    {
        /// <summary>
        /// Set only by the constructor, so the name is fixed for the plugin's lifetime.
        /// </summary>
        private string mName;

        public abstract void Start();

        public abstract void Stop();

        /// <summary>
        /// Initializes the plugin with its name.
        /// </summary>
        /// <param name="name"></param>
        public ServicePlugin(string name)
        {
            // Derived plugins pass their name here; no default name is supplied.
            mName = name;
        }

        /// <summary>
        /// Name of the plugin.
        /// </summary>
        /// <remarks>
        /// This can be used by the plugin to create a log file,
        /// or tag the output to it's log file, etc.
        /// </remarks>
        public string PluginName
        {
            get { return mName; }
        }
    }
}
