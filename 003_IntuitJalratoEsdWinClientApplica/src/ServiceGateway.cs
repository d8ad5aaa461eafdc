/*
 * Loads a plugin assembly by name inside a remotable gateway, creates the named ServicePlugin
 * subclass from it, and forwards Start and Stop to that instance. Start and Stop share the plugin
 * field, so Stop only acts after Start has created a plugin.
 */
using System;
using System.Reflection;
using System.Threading;

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    public class ServiceGateway : MarshalByRefObject
    {
        private ServicePlugin mServicePlugin;

        /// <summary>
        /// Returning null gives this remoting object an unlimited lease, so its proxy is not
        /// disconnected while idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string AssemblyName { get; set; }

        public string ServicePluginTypeName { get; set; }

        public void Start()
        {
            if (AssemblyName == null)
            {
                throw new ArgumentNullException("AssemblyName");
            }
            if (ServicePluginTypeName == null)
            {
                throw new ArgumentNullException("ServicePluginTypeName");
            }
            // With 15, loading is tried for i = 0 through 15, which is sixteen attempts with a
            // one-second pause after each failure before a TimeoutException.
            Assembly pluginAssembly = LoadAssembly(AssemblyName, 15);
            mServicePlugin = (ServicePlugin)pluginAssembly.CreateInstance(ServicePluginTypeName);
            mServicePlugin.Start();
        }

        private Assembly LoadAssembly(string assemblyName, int retryCount)
        {
            Assembly result;
            for (int i = 0; ; i++)
            {
                try
                {
                    result = Assembly.Load(AssemblyName);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    if (i >= retryCount)
                    {
                        throw new TimeoutException("Failed to load: '" + assemblyName + "'", ex);
                    }
                    Thread.Sleep(1000);
                    continue;
                }
                break;
            }
            return result;
        }

        /// <summary>
        /// Does nothing if Start never created a plugin.
        /// </summary>
        public void Stop()
        {
            if (mServicePlugin != null)
            {
                mServicePlugin.Stop();
            }
        }
    }
}
