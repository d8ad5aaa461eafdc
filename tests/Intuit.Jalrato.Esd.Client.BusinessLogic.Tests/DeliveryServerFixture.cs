using System;
using System.Configuration;
using System.IO;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Tests
{
    /// <summary>
    /// The stand-in delivery server, serving a new folder at the address of Esd.MessageServer.
    /// </summary>
    public class DeliveryServerFixture : IDisposable
    {
        private readonly DeliveryServer.DeliveryServer mServer;

        public DeliveryServerFixture()
        {
            Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "esd-server-" + Guid.NewGuid())).FullName;
            mServer = new DeliveryServer.DeliveryServer(Root, MessageServer);
            mServer.Start();
        }

        public string Root { get; private set; }
        public string MessageServer { get { return ConfigurationManager.AppSettings["Esd.MessageServer"]; } }
        public string MetricsServer { get { return ConfigurationManager.AppSettings["Esd.MetricsServer"]; } }

        public void Dispose()
        {
            mServer.Dispose();
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("DeliveryServer")]
    public class DeliveryServerCollection : ICollectionFixture<DeliveryServerFixture>
    {
    }
}
