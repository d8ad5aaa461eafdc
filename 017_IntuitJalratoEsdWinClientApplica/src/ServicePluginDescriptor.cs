namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    /// <summary>
    /// Models a plugin as described by the registry.
    ///  This class is intended to simplify the plugin finder API.
    /// </summary>
    class ServicePluginDescriptor
    {
        public ServicePluginDescriptor()
        {
        }

        /// <summary>
        /// Full assembly display name; the finder accepts it only if it contains the service's own
        /// PublicKeyToken.
        /// </summary>
        public string AssemblyName
        {
            get;
            set;
        }

        public string ServicePluginTypeName
        {
            get;
            set;
        }
    }
}
