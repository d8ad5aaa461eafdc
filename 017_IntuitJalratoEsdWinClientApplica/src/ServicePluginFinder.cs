/*
 * Reads plugin registrations from the subkeys of a fixed HKEY_LOCAL_MACHINE path and turns each
 * usable one into a ServicePluginDescriptor. Search opens the root key read-only and passes every
 * subkey name to TryGetPlugin. That method requires non-empty assembly and type name values, then
 * uses Validate to check that the assembly name carries this assembly's public key token. A subkey
 * that fails these checks or throws is logged and skipped, so the returned list holds only
 * accepted plugins and may be empty.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    class ServicePluginFinder
    {
        /// <summary>
        /// Each subkey under this path describes one plugin. The subkey's name is used only to open
        /// it and in log messages.
        /// </summary>
        private readonly string PLUGIN_PATH = @"SOFTWARE\Intuit\Common\Update Service v4\Plugins";
        private readonly string ASSEMBLY_VALUE_NAME = "AssemblyName";
        private readonly string TYPE_VALUE_NAME = "TypeName";

        public ServicePluginFinder()
        {
        }

        public List<ServicePluginDescriptor> Search()
        {
            Logger.Log("Entering ServicePluginFinder::Search");

            List<ServicePluginDescriptor> descriptors = new List<ServicePluginDescriptor>();
            using (RegistryKey localMachineKey = Registry.LocalMachine)
            {
                using (RegistryKey pluginRootKey = localMachineKey.OpenSubKey(PLUGIN_PATH, false))
                {
                    // Subkeys are visited in the order the registry returns them, and that order
                    // becomes the order in which the worker starts plugins.
                    foreach (string pluginKey in pluginRootKey.GetSubKeyNames())
                    {
                        Logger.Log("Examining " + pluginKey);
                        ServicePluginDescriptor descriptor = TryGetPlugin(pluginKey, pluginRootKey);
                        if (descriptor != null)
                        {
                            descriptors.Add(descriptor);
                        }
                    }
                }
            }

            Logger.Log("Leaving ServicePluginFinder::Search");

            return descriptors;
        }

        /// <summary>
        /// Returns null instead of throwing for every rejection. That covers a missing value, an
        /// empty value, a value that is not a string (the cast throws and is caught below) and a
        /// failed token check.
        /// </summary>
        private ServicePluginDescriptor TryGetPlugin(string pluginKey, RegistryKey pluginPathRegKey)
        {
            try
            {
                using (RegistryKey pluginRegKey = pluginPathRegKey.OpenSubKey(pluginKey))
                {
                    ServicePluginDescriptor descriptor = new ServicePluginDescriptor();

                    descriptor.AssemblyName = (string)pluginRegKey.GetValue(ASSEMBLY_VALUE_NAME);
                    if (descriptor.AssemblyName == null)
                    {
                        Logger.LogError("Error examining " + pluginKey + " - " + ASSEMBLY_VALUE_NAME + " was not set.");
                        return null;
                    }
                    if (descriptor.AssemblyName == "")
                    {
                        Logger.LogError("Error examining " + pluginKey + " - " + ASSEMBLY_VALUE_NAME + " was empty.");
                        return null;
                    }

                    descriptor.ServicePluginTypeName = (string)pluginRegKey.GetValue(TYPE_VALUE_NAME);
                    if (descriptor.ServicePluginTypeName == null)
                    {
                        Logger.LogError("Error examining " + pluginKey + " - " + TYPE_VALUE_NAME + " was not set.");
                        return null;
                    }
                    if (descriptor.ServicePluginTypeName == "")
                    {
                        Logger.LogError("Error examining " + pluginKey + " - " + TYPE_VALUE_NAME + " was empty.");
                        return null;
                    }

                    // Validation runs after both names are read. A foreign token is rejected
                    // through the SecurityException, which the catch below turns into a logged
                    // null.
                    Validate(descriptor.AssemblyName);

                    Logger.Log("Found " + descriptor.AssemblyName + " - " + descriptor.ServicePluginTypeName);

                    return descriptor;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error examining " + pluginKey, ex);
                return null;
            }
        }

        private void Validate(string assemblyName)
        {
            // Pick the public key token that we were signed with.
            byte[] publicKeyToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
            StringBuilder builder = new StringBuilder(20);
            foreach (byte tokenByte in publicKeyToken)
            {
                // Each byte becomes two lowercase hex digits, so the bytes 0x0A and 0xFF yield
                // "0aff". A typical 8-byte token gives 16 characters, which fits the builder's
                // initial capacity of 20.
                builder.AppendFormat("{0:x2}", tokenByte);
            }
            string publicKeyTokenString = builder.ToString();

            // Only accept plugins signed with the same key
            if (!assemblyName.Contains("PublicKeyToken=" + publicKeyTokenString))
            {
                // Reached when the display name lacks the exact text "PublicKeyToken=" followed by
                // this lowercase token. String.Contains compares ordinally and is case-sensitive,
                // so an uppercase token in the registry is rejected as well.
                Logger.LogError("Invalid public key token " + publicKeyTokenString);
                throw new SecurityException("Unknown publisher for " + assemblyName);
            }
        }
    }
}
