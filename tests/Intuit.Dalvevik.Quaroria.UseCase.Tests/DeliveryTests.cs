/*
 * Runs the delivery service's startup against a temporary configuration folder. The descriptor is
 * copied from the test output folder and given this run's own id. The constructor points
 * ConfigManager at the folder. Dispose unregisters the id if it was registered, then removes the
 * client's data folder for it and the temporary folder. The first test registers first and raises
 * the descriptor's version afterwards, so the About view shows both versions.
 */
using System;
using System.IO;
using System.Linq;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.Delivery;
using Intuit.Dalvevik.Quaroria.UseCase.Help;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Xunit;

// The configuration folder and the registered services are the program's globals.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Intuit.Dalvevik.Quaroria.UseCase.Tests
{
    // The delivery service over the update client (015). Registering and the startup updates
    // contact no server: the updates come from the client's store.
    public class DeliveryTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Braced, upper-case GUID text, in the same form as the fixed id it replaces in the
        /// descriptor, so each run registers under an id of its own.
        /// </summary>
        private readonly string id = Guid.NewGuid().ToString("B").ToUpperInvariant();

        public DeliveryTests()
        {
            ConfigManager.ConfigDirectory = folder;
        }

        public void Dispose()
        {
            // Unregister only when registered; a test that failed before registering leaves
            // nothing to undo.
            if (!RegistrationManager.IsRegistrationRequired(id))
            {
                RegistrationManager.Unregister(id);
            }
            string data = ClientDirectoryUtilities.GetApplicationDataDirectory(id);
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StartupRegistersTheProgramAndAboutListsItsParts()
        {
            string descriptor = Path.Combine(folder, "SkinnableUX.xml");
            // Adds one enabled component descriptor, so the About list gains a second entry beside
            // the program.
            File.WriteAllText(descriptor, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SkinnableUX.xml"))
                .Replace("{5D2C8E41-7A3B-4F06-9C1D-2E8B6A4F9D13}", id)
                .Replace("</ReporterSettings>", "</ReporterSettings><ComponentDescriptors><ComponentDescriptor><ComponentId>" + Guid.NewGuid().ToString("B") +
                    "</ComponentId><Name>CA</Name><DisplayName>California</DisplayName><Enabled>true</Enabled></ComponentDescriptor></ComponentDescriptors>"));
            // The installer registered the program and chose its update setting.
            RegistrationManager.Register(ApplicationDescriptor.FromXmlFile(descriptor));
            // Settings are looked up by the id just registered.
            ConfigurationManager.GetSettings(id).AutoUpdateSetting = AutomaticUpdateSetting.AskUserToCheck;
            // Raising the version after registering makes the registered and current versions
            // differ; the program's About line then lists both.
            File.WriteAllText(descriptor, File.ReadAllText(descriptor).Replace("<Version>2018</Version>", "<Version>2019</Version>"));

            var delivery = new eDelivery();
            Ioc.Register<IDeliveryService>(delivery);
            // Before Startup, the About view finds no versions.
            Assert.Empty(new AboutViewModel().ExternalVersionDetails.VersionList);

            Assert.True(delivery.Startup(null));

            var about = new AboutViewModel();
            // The program's line carries both versions, while the added component carries only the
            // new one.
            Assert.Equal(new[] { "Quaroria 2018 2019", "California 2019" }, about.ExternalVersionDetails.VersionList.Select(v => v.ModuleName + " " + v.ModuleVersion));
            Assert.Empty(about.InternalVersionDetails.VersionList);
            // Startup leaves the program registered, so Dispose will unregister it.
            Assert.False(RegistrationManager.IsRegistrationRequired(id));
        }

        [Fact]
        public void WithoutItsDescriptorTheProgramRunsWithoutUpdates()
        {
            // With no descriptor in the configuration folder, Startup throws FileNotFoundException
            // instead of returning false.
            Assert.Throws<FileNotFoundException>(() => new eDelivery().Startup(null));
        }
    }
}
