/*
 * Calls the three handlers that answer shared downloads broadcast requests directly, in this
 * process. A static field starts the TCP remoting server once for the class on the loopback
 * address, and every positive response must carry that server's address. Each test gets a freshly
 * registered application, which Dispose unregisters and whose data directory it deletes. A handler
 * answers null before MakeSharedDownloadsServer has marked the application as the server.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.SharedDownloads;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.WinClient.Ipc.Remoting;
using Xunit;

namespace Intuit.Jalrato.Esd.WinClient.Application.Tests
{
    /// <summary>
    /// The shared downloads server's answers to the broadcast requests of other machines.
    /// </summary>
    [Collection("Service")]
    public class HandlerTests : IDisposable
    {
        /// <summary>
        /// Static initialisation starts the server once for all tests of the class. Port 0 lets the
        /// system choose a free port, so the expected address has to be read back from the server
        /// rather than built.
        /// </summary>
        private static readonly string sServerAddress = StartRemotingServer();
        /// <summary>
        /// Each test instance gets its own application with new IDs, so the settings and files of
        /// different tests do not collide.
        /// </summary>
        private readonly RegisteredApplication mApp = new RegisteredApplication();

        private static string StartRemotingServer()
        {
            SharedDownloadsTcpRemotingServer.Start(IPAddress.Loopback, 0);
            return SharedDownloadsTcpRemotingServer.GetRemoteServerAddress();
        }

        public void Dispose()
        {
            mApp.Dispose();
        }

        [Fact]
        public void OnlyTheServerOfARegisteredApplicationAnswersTheSearchForIt()
        {
            var handler = new DiscoverSharedDownloadsServerMessageHandler();
            var request = new DiscoverSharedDownloadsServerRequest { ApplicationId = mApp.Id, TransactionId = "t1" };
            // The handler claims only server discovery requests; a request of another message type
            // is refused.
            Assert.True(handler.CanHandle(request));
            Assert.False(handler.CanHandle(new DiscoverSharedFileRequest()));

            // No answer comes either for the registered application before it is made the server,
            // or for a random unregistered ID.
            Assert.Null(handler.Handle(request));
            Assert.Null(handler.Handle(new DiscoverSharedDownloadsServerRequest { ApplicationId = Guid.NewGuid().ToString("B"), TransactionId = "t2" }));
            mApp.MakeSharedDownloadsServer();
            var response = Assert.IsType<DiscoverSharedDownloadsServerResponse>(handler.Handle(request));
            Assert.Equal("t1", response.TransactionId);
            // The response echoes the request's transaction ID, so the sender can match it, and
            // gives the remoting server's address.
            Assert.Equal(sServerAddress, response.ServerAddress);
        }

        [Fact]
        public void AFileIsFoundByItsNameSizeAndSignature()
        {
            byte[] content = new byte[] { 1, 2, 3, 4, 5 };
            string name = Guid.NewGuid().ToString("N") + ".msi";
            // The file goes under the application's data directory, in Content and then the
            // domain, name and version from the registration XML; the handler finds it there once
            // the application is the server.
            string directory = Directory.CreateDirectory(Path.Combine(mApp.DataDirectory, "Content", "DALVEVIK", mApp.Name, "2019")).FullName;
            File.WriteAllBytes(Path.Combine(directory, name), content);
            // The signature is the Base64 of the content's SHA-256 hash, so it belongs only to
            // these five bytes.
            var signature = new SignatureData { Hash = Convert.ToBase64String(SHA256.Create().ComputeHash(content)) };
            var handler = new DiscoverSharedFileMessageHandler();
            var request = new DiscoverSharedFileRequest { ApplicationId = mApp.Id, TransactionId = "t3", FileName = name, FileSize = content.Length, SignatureData = signature };

            Assert.Null(handler.Handle(request));
            mApp.MakeSharedDownloadsServer();
            var response = Assert.IsType<DiscoverSharedFileResponse>(handler.Handle(request));
            Assert.Equal("t3", response.TransactionId);
            Assert.Equal(sServerAddress, response.ServerAddress);

            // A wrong size (4 instead of 5), and then a hash that differs from the content's, each
            // get no answer. Name, size and signature must all match.
            request.FileSize = 4;
            Assert.Null(handler.Handle(request));
            request.FileSize = content.Length;
            request.SignatureData = new SignatureData { Hash = Convert.ToBase64String(new byte[32]) };
            Assert.Null(handler.Handle(request));
        }

        [Fact]
        public void MessagesAreOfferedToClientsThatCheckedBeforeTheServer()
        {
            var handler = new DiscoverSharedMessagesMessageHandler();
            var request = new DiscoverSharedMessagesRequest { ApplicationId = mApp.Id, TransactionId = "t4" };
            // The application is made the server first, so the null answer below comes only from
            // no server check having been recorded yet.
            mApp.MakeSharedDownloadsServer();
            // the server has not checked yet
            Assert.Null(handler.Handle(request));

            DateTime check = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Local);
            // This records the server's last check in the application's data directory. From then
            // on, a request without its own LastServerCheck is answered with that time.
            new DeliveryTargetBaseDataAccessor(mApp.DataDirectory).SetLastServerCheck(mApp.Id, check);
            var response = Assert.IsType<DiscoverSharedMessagesResponse>(handler.Handle(request));
            Assert.Equal("t4", response.TransactionId);
            Assert.Equal(sServerAddress, response.ServerAddress);
            Assert.Equal(check, response.LastServerCheck);

            // A client whose last check is one minute older than the server's still gets an
            // answer. One whose check is at the same time does not, so only a strictly older check
            // is offered messages.
            request.LastServerCheck = check.AddMinutes(-1);
            Assert.NotNull(handler.Handle(request));
            request.LastServerCheck = check;
            Assert.Null(handler.Handle(request));
            Assert.Null(handler.Handle(new DiscoverSharedMessagesRequest { ApplicationId = Guid.NewGuid().ToString("B"), TransactionId = "t5" }));
        }
    }
}
