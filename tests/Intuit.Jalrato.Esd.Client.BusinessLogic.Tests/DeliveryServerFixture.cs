/*
 * Shared fixture for the DeliveryServer collection. It creates a unique temp root and starts a
 * DeliveryServer serving it at the Esd.MessageServer address. Tests publish content under Root,
 * and ServeInstallerUpdate writes a complete installer-update package with its file. One instance
 * serves every class in the collection, so callers keep their content apart with unique ids.
 * Dispose stops the server and then deletes the root.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Xml;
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
            // Root must exist before the server is built, since the server is given it.
            Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "esd-server-" + Guid.NewGuid())).FullName;
            mServer = new DeliveryServer.DeliveryServer(Root, MessageServer);
            mServer.Start();
        }

        public string Root { get; private set; }
        /// <summary>
        /// Read from app config on each access. Callers append relative paths such as files/pkg1
        /// directly to it.
        /// </summary>
        public string MessageServer { get { return ConfigurationManager.AppSettings["Esd.MessageServer"]; } }
        public string MetricsServer { get { return ConfigurationManager.AppSettings["Esd.MetricsServer"]; } }

        /// <summary>
        /// Serves an installer update of the application: the installer under files/, its description
        /// (an update "Update name", once customize has changed it; customize is given the files' folder)
        /// under packages/ on the application's channel.
        /// </summary>
        public DeliveryPackageData ServeInstallerUpdate(string applicationId, string applicationName, string name, byte[] content, MicrosoftInstallerData installer, Action<DeliveryPackageData, string> customize)
        {
            // Installer goes to files/{applicationId}/{name}/{name}.msi under Root.
            string files = Directory.CreateDirectory(Path.Combine(Root, "files", applicationId, name)).FullName;
            File.WriteAllBytes(Path.Combine(files, name + ".msi"), content);
            // Sets the file name on the caller's installer object, which the package then
            // references.
            installer.InstallerFileName = name + ".msi";
            var package = new DeliveryPackageData
            {
                DeliveryPackageType = DeliveryPackageType.MicrosoftInstallerSetUpdatePackage,
                DeliveryTarget = new DeliveryTargetData { Domain = "DALVEVIK", Name = applicationName, Version = "2019", Platform = "Windows" },
                Domain = "DALVEVIK",
                InternalName = name,
                MajorVersion = 1,
                MinorVersion = 2,
                MinimumSupportedClientVersion = "1.0",
                PublishingPhase = "Live",
                PublishDateTime = "2026-12-01T00:00:00",
                DefaultLocale = "en-US",
                SupportedLocales = new[] { "en-US" },
                DisplayTitle = new[] { new LocalizedText { Locale = "en-US", Text = "Update " + name } },
                FileContent = new FileContentData
                {
                    ContentNetworkBaseUri = "~/files/" + applicationId + "/" + name + "/",
                    FileReferences = new[] { FileReference(name + ".msi", content) }
                },
                UpdateInfo = new UpdateInfoData { UpdateType = "ServicePack", Importance = "Critical" },
                InstallerInfo = new InstallerInfoData { Summary = new[] { new LocalizedText { Locale = "en-US", Text = "Fixes" } }, ReleaseNotes = new LocalizedReleaseNotes[0], EndUserLicenseAgreement = new LocalizedEndUserLicenseAgreement[0], RequiresComputerRestart = "None" },
                MicrosoftInstallerSet = new MicrosoftInstallerSetData { MicrosoftInstallers = new[] { installer }, MicrosoftPatches = new MicrosoftPatchData[0] }
            };
            // customize runs after the package is built but before it is written, so its changes
            // are what the server serves. It also gets the files folder for adding more files.
            if (customize != null)
            {
                customize(package, files);
            }
            // The channel folder name is built from the same domain, name, version and platform as
            // the DeliveryTarget above.
            string channel = Directory.CreateDirectory(Path.Combine(Root, "packages", "DALVEVIK~~" + applicationName + "~2019~Windows~F")).FullName;
            File.WriteAllText(Path.Combine(channel, name + ".xml"), XmlSerializer.ToXml(package));
            return package;
        }

        /// <summary>
        /// A served file's reference, signed with its hash.
        /// </summary>
        public static FileReferenceData FileReference(string path, byte[] content)
        {
            // Hash is the Base64 SHA-256 of the bytes and FileSize is their length. Unlike Publish
            // in FileManagerTests, no Algorithm is set.
            return new FileReferenceData { LocalPath = path, FileSize = content.Length, Signature = new SignatureData { Hash = Convert.ToBase64String(SHA256.Create().ComputeHash(content)) } };
        }

        public void Dispose()
        {
            // Stops the server before deleting the folder it serves.
            mServer.Dispose();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Every class marked [Collection("DeliveryServer")] shares one fixture instance, and those
    /// classes do not run in parallel with one another.
    /// </summary>
    [CollectionDefinition("DeliveryServer")]
    public class DeliveryServerCollection : ICollectionFixture<DeliveryServerFixture>
    {
    }
}
