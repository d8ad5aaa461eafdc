using System;
using System.IO;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;

namespace Intuit.Jalrato.Esd.WinClient.Application.Tests
{
    /// <summary>
    /// An application registered for a test through 015's API; unregistered and its data removed at the end.
    /// </summary>
    public class RegisteredApplication : IDisposable
    {
        public readonly string Id = Guid.NewGuid().ToString("B").ToUpperInvariant();
        public readonly string Name = "Tax" + Guid.NewGuid().ToString("N");

        public RegisteredApplication()
        {
            RegistrationManager.Register(ApplicationDescriptor.FromXml(
                "<ApplicationDescriptor><ApplicationId>" + Id + "</ApplicationId><Domain>DALVEVIK</Domain><Name>" + Name + "</Name><Version>2019</Version>" +
                "<DisplayName>Tax 2019</DisplayName><ReporterSettings><ProductName>Tax</ProductName><Version>2019</Version>" +
                "<ProblemReporterSettings><Destination>http://127.0.0.1:47418/problems</Destination></ProblemReporterSettings></ReporterSettings></ApplicationDescriptor>"));
        }

        public string DataDirectory
        {
            get { return ClientDirectoryUtilities.GetApplicationDataDirectory(Id); }
        }

        /// <summary>
        /// Makes this machine the application's shared downloads server. The shared downloads client service
        /// is not here: the setting is kept, the service is not told.
        /// </summary>
        public void MakeSharedDownloadsServer()
        {
            try
            {
                ConfigurationManager.GetSettings(Id).SharedDownloadsServer = true;
            }
            catch (RequestedServiceNotAvailableException)
            {
            }
        }

        public void Dispose()
        {
            RegistrationManager.Unregister(Id);
            Directory.Delete(DataDirectory, true);
        }
    }
}
