/*
 * Hosts each registered plugin in its own application domain and tears all of them down on stop.
 * Start clears its lists and asks ServicePluginFinder for descriptors. For each descriptor it
 * creates a domain, builds a ServiceGateway inside it, passes in the descriptor's assembly and
 * type names and starts it. Gateways and domains that started are kept in two parallel lists; Stop
 * walks them, stopping every gateway first and then unloading every domain. A timer separately
 * forces garbage collection and trims the process working set.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;

using Timer = System.Timers.Timer;
using System.Timers;

#endregion

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    /// <summary>
    /// Manages starting and stopping plugins
    /// </summary>
    class UpdateServiceWorker
    {
        /// <summary>
        /// Holds only domains whose gateway started. Entries are added together with
        /// mServiceGateways, so item i of each list belongs to the same plugin.
        /// </summary>
        private List<AppDomain> mDomains = new List<AppDomain>();
        private List<ServiceGateway> mServiceGateways = new List<ServiceGateway>();
        private ServiceBase mServiceBase;
        private Timer mMinimizeMemoryTimer;

        /// <summary>
        /// Creates a new update service worker
        /// </summary>
        /// <param name="serviceBase"></param>
        public UpdateServiceWorker(ServiceBase serviceBase)
        {
            mServiceBase = serviceBase;

            // Memory is trimmed every 10 minutes
            mMinimizeMemoryTimer = new Timer(600000);
            mMinimizeMemoryTimer.Elapsed += MinimizeMemoryTimer_Elapsed;
        }

        /// <summary>
        /// Begins the service
        /// </summary>
        public void Start()
        {
            try
            {
                Logger.Log("Entering " + MethodInfo.GetCurrentMethod().Name);

                // Clearing first means a repeat Start begins with empty lists; references from an
                // earlier run are dropped here without being stopped or unloaded.
                mDomains.Clear();
                mServiceGateways.Clear();

                // If the plugin search throws, the exception leaves StartPlugins and the catch
                // below logs it. The memory trim and the timer start are then skipped.
                StartPlugins();
                MinimizeMemoryFootprint();
                mMinimizeMemoryTimer.Start();

                Logger.Log("Leaving " + MethodInfo.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                Logger.LogError("Error starting worker", ex);
            }
        }

        #region Memory Management

        private void MinimizeMemoryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                MinimizeMemoryFootprint();
            }
            catch (Exception ex)
            {
                Logger.LogError("Error in MinimizeMemoryTimer_Elapsed", ex);
            }
        }

        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize", SetLastError = true)]
        private static extern bool SetProcessWorkingSetSize(IntPtr hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

        internal static void MinimizeMemoryFootprint()
        {
            try
            {
                // The first collection queues finalizers for unreachable objects and the wait lets
                // them run. The second collection then reclaims what those finalizers released.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();

                // Passing -1 for both sizes asks Windows to remove as many pages as possible from
                // the working set. The call is made only on NT-family platforms.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // Minimizes the memory set
                    SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
                }
            }
            catch(Exception ex)
            {
                Logger.LogError("Failed to minimize memory footprint.", ex);
            }
        }

        #endregion

        #region Plugin management

        private void StartPlugins()
        {
            Logger.Log("Looking for plugins");

            ServicePluginFinder searcher = new ServicePluginFinder();
            List<ServicePluginDescriptor> descriptors = searcher.Search();

            Logger.Log("Found " + descriptors.Count.ToString() + " plugins");

            ShowAssemblies("BEFORE_START");

            Logger.Log("Starting plugins");

            // Each plugin starts inside its own try, so a failing descriptor is logged as a
            // warning and the rest still start. A failed plugin is never added to the lists.
            foreach (ServicePluginDescriptor descriptor in descriptors)
            {
                try
                {
                    StartPlugin(descriptor);
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Failed to start " + descriptor.AssemblyName + "-" + descriptor.ServicePluginTypeName
                        + ". This is expected if a patch was installed; the old plugin version registry entry is not automatically removed by Microsoft Installer.", ex);
                }
            }

            ShowAssemblies("AFTER_START");
        }

        private void StartPlugin(ServicePluginDescriptor descriptor)
        {
            Logger.Log("Starting " + descriptor.ServicePluginTypeName + " in " + descriptor.AssemblyName);

            // Let service manager know we are starting the plugin so we don't have a time out
            if (mServiceBase != null)
            {
                try
                {
                    // The 7000 ms extension is requested once per plugin, so the total allowance
                    // grows with the number of plugins found.
                    mServiceBase.RequestAdditionalTime(7000);
                }
                catch (NotImplementedException)
                {
                    // Mono's ServiceBase has no service manager to ask and throws; no time out runs there.
                }
            }

            Logger.Log("Creating new appDomain ");
            string name = Guid.NewGuid().ToString();
            // The service's own setup (its folder and configuration file): under mono-service the service
            // does not run in the default domain, whose setup a domain created without one would copy.
            AppDomain newAppDomain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            Logger.Log("Created appDomain " + newAppDomain.FriendlyName);

            try
            {
                // The gateway is created inside the new domain from this service's own assembly,
                // identified by its full assembly and type names. The plugin's names are handed to
                // it afterwards through properties.
                string assemblyString = typeof(ServiceGateway).Assembly.FullName;
                string typeString = typeof(ServiceGateway).FullName;

                Logger.Log("Creating gateway " + typeString + " in " + assemblyString);
                ServiceGateway gateway = (ServiceGateway)newAppDomain.CreateInstanceAndUnwrap(assemblyString, typeString);

                gateway.AssemblyName = descriptor.AssemblyName;
                gateway.ServicePluginTypeName = descriptor.ServicePluginTypeName;

                Logger.Log("Created gateway");

                Logger.Log("Starting plugin via gateway");
                gateway.Start();

                Logger.Log("Started " + gateway.ServicePluginTypeName + " in " + gateway.AssemblyName);

                // Registration happens only after gateway.Start returns, so Stop only sees
                // gateways that started.
                mServiceGateways.Add(gateway);
                mDomains.Add(newAppDomain);
            }
            catch
            {
                // On any failure after the domain exists, the domain is unloaded so no idle domain
                // is left behind. The exception is then rethrown to StartPlugins, which logs it as
                // a warning.
                UnloadAppDomain(newAppDomain);
                throw;
            }
        }

        #endregion

        #region Stopping
        
        public void Stop()
        {
            try
            {
                Logger.Log("Entering " + MethodInfo.GetCurrentMethod().Name);

                // All gateways are stopped before any domain is unloaded. StopGateway and
                // UnloadAppDomain each catch their own errors, so one failure does not stop the
                // loop. The lists are not cleared here; Start clears them.
                foreach (ServiceGateway gateway in mServiceGateways)
                {
                    StopGateway(gateway);
                }

                foreach(AppDomain appDomain in mDomains)
                {
                    UnloadAppDomain(appDomain);
                }

                ShowAssemblies("AFTER_STOP");

                Logger.Log("Leaving " + MethodInfo.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                Logger.LogError("Error stopping plugins", ex);
            }
        }

        /// <summary>
        /// Also used on StartPlugin's failure path. The friendly name is read before Unload because
        /// an unloaded domain can no longer be queried.
        /// </summary>
        private static void UnloadAppDomain(AppDomain domain)
        {
            try
            {
                string name = domain.FriendlyName;
                Logger.Log("Unloading " + name);

                AppDomain.Unload(domain);
                Logger.Log("Unloaded " + name);
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to unload app domain", ex);
            }
        }

        private static void StopGateway(ServiceGateway gateway)
        {
            try
            {
                Logger.Log("Stopping " + gateway.ServicePluginTypeName + " in " + gateway.AssemblyName);
                gateway.Stop();
                Logger.Log("Stopped " + gateway.ServicePluginTypeName + " in " + gateway.AssemblyName);
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to stop gateway", ex);
            }
        }

        #endregion

        #region Support code

        private static void ShowAssemblies(string tag)
        {
        }

        #endregion
    }
}
