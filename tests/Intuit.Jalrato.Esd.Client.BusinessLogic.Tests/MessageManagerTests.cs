/*
 * Tests MessageManager against the shared delivery server. Each test uses a unique channel folder
 * and a temp data folder. Serve publishes package XML in a given phase. The tests cover phase
 * filtering, history that hides packages already fetched until it is cleared, events the server
 * stores as XML, and a 404 surfacing as HttpException.
 */
using System;
using System.IO;
using File = System.IO.File;
using System.Net;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Definitions.Metrics;
using Intuit.Jalrato.Esd.Core.Portable.Xml;
using Intuit.Jalrato.Esd.Core.Specific.Net;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Tests
{
    [Collection("DeliveryServer")]
    public class MessageManagerTests : IDisposable
    {
        private readonly DeliveryServerFixture mServer;
        /// <summary>
        /// A field initializer, so each test gets its own folder, deleted in Dispose.
        /// </summary>
        private readonly string mDataDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "esd-client-" + Guid.NewGuid())).FullName;
        /// <summary>
        /// A unique channel keeps package folders in the shared server root apart from other tests.
        /// </summary>
        private readonly string mChannel = Guid.NewGuid().ToString("B");

        public MessageManagerTests(DeliveryServerFixture server)
        {
            mServer = server;
        }

        public void Dispose()
        {
            Directory.Delete(mDataDirectory, true);
        }

        /// <summary>
        /// Writes packages/{channel}/{name}.xml with the given publishing phase and no files.
        /// </summary>
        private void Serve(string name, string phase)
        {
            var package = new DeliveryPackageData
            {
                DeliveryTarget = new DeliveryTargetData { Domain = "DALVEVIK", Name = "Tax", Version = "2019" },
                InternalName = name,
                MajorVersion = 1,
                PublishingPhase = phase,
                FileContent = new FileContentData { ContentNetworkBaseUri = "~/files/" + name, FileReferences = new FileReferenceData[0] }
            };
            string folder = Directory.CreateDirectory(Path.Combine(mServer.Root, "packages", mChannel)).FullName;
            File.WriteAllText(Path.Combine(folder, name + ".xml"), XmlSerializer.ToXml(package));
        }

        [Fact]
        public void GetsTheNewPackagesOfTheTargetsPhasesUntilTheHistoryIsCleared()
        {
            Serve("live", "Live");
            Serve("test", "Test");
            // Supports the Live phase only, so the Test-phase package is left out.
            var target = new DeliveryTargetSettings(mChannel) { ApplicationId = Guid.NewGuid().ToString("B"), LivePhaseSupported = true };
            var manager = new MessageManager();

            // The data folder keeps the history of fetched packages, so an identical second call
            // returns nothing new.
            DeliveryPackageData[] packages = manager.GetDeliveryPackagesFromServer(mDataDirectory, mServer.MessageServer, new[] { target });

            DeliveryPackageData package = Assert.Single(packages);
            Assert.Equal("live", package.InternalName);
            // The served "~/files/live" comes back with "~/" replaced by the message server
            // address.
            Assert.Equal(mServer.MessageServer + "files/live", package.FileContent.ContentNetworkBaseUri);
            Assert.Empty(manager.GetDeliveryPackagesFromServer(mDataDirectory, mServer.MessageServer, new[] { target }));

            // Clearing this channel's history makes the package count as new again.
            manager.ClearMessages(mDataDirectory, mChannel);
            Assert.Single(manager.GetDeliveryPackagesFromServer(mDataDirectory, mServer.MessageServer, new[] { target }));
        }

        [Fact]
        public void SendsEventsThatTheServerRecords()
        {
            var events = new Events { SystemEvents = new SystemEvent[] { new ErrorEvent { DateTime = "2026-12-14T06:00:00", ErrorResult = new ErrorResult { Message = "disk full" } } } };

            new MessageManager().SendEventsToServer(mDataDirectory, mServer.MetricsServer, events, mChannel);

            // The server records the events as {channel}-*.xml under Root/events.
            string recorded = Assert.Single(Directory.GetFiles(Path.Combine(mServer.Root, "events"), mChannel + "-*.xml"));
            var back = (Events)XmlSerializer.FromXml(new Events(), File.ReadAllText(recorded));
            Assert.Equal("disk full", ((ErrorEvent)back.SystemEvents[0]).ErrorResult.Message);
        }

        [Fact]
        public void AServerThatDoesNotAnswerIsAnHttpExceptionWithItsStatus()
        {
            // The server does not serve the elsewhere/ path, so the fetch fails with 404.
            var target = new DeliveryTargetSettings(mChannel) { LivePhaseSupported = true };

            var ex = Assert.Throws<HttpException>(() => new MessageManager().GetDeliveryPackagesFromServer(mDataDirectory, mServer.MessageServer + "elsewhere/", new[] { target }));

            Assert.Equal(HttpStatusCode.NotFound, ex.HttpStatusCode);
        }
    }
}
