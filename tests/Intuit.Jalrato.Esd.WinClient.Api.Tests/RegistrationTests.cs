/*
 * Tests the registration API against real registrations made by RegisteredApplication: components
 * can be disabled and enabled again, registering again with a changed descriptor updates the
 * component, and unregistering works first for the component, then for the application. It also
 * shows that a descriptor with the wrong root or without reporter settings does not load, and that
 * an update manager cannot be built for an application that is not registered.
 */
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using Xunit;

namespace Intuit.Jalrato.Esd.WinClient.Api.Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void RegistersAnApplicationAndItsComponentsThenUnregistersThem()
        {
            // The using block ends with Dispose, which finds the application already unregistered
            // and only deletes its data folder.
            using (var app = new RegisteredApplication())
            {
                // A registered application and its registered component need no further
                // registration, and the component starts out enabled, as its descriptor says.
                Assert.False(RegistrationManager.IsRegistrationRequired(app.Id));
                Assert.False(RegistrationManager.IsRegistrationRequired(app.Id, app.ComponentId));
                Assert.True(RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));

                // Disabling and enabling act on the stored registration, so each change is visible
                // in the next query.
                RegistrationManager.DisableComponent(app.Id, app.ComponentId);
                Assert.False(RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));
                RegistrationManager.EnableComponent(app.Id, app.ComponentId);
                Assert.True(RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));
                // An upgrade's descriptor that disables the component is registered again.
                RegistrationManager.Register(ApplicationDescriptor.FromXml(app.Xml.Replace("<Enabled>true</Enabled>", "<Enabled>false</Enabled>")));
                // Registering again with the changed descriptor takes over its Enabled value for a
                // component that is already registered.
                Assert.False(RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));

                // Unregistering only the component makes later queries on it throw, while the
                // application stays registered until the next call.
                RegistrationManager.Unregister(app.Id, app.ComponentId);
                Assert.Throws<ComponentNotRegisteredException>(() => RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));
                RegistrationManager.Unregister(app.Id);
                Assert.True(RegistrationManager.IsRegistrationRequired(app.Id));
            }
        }

        [Fact]
        public void ADescriptorWithoutItsRootOrReporterSettingsDoesNotLoad()
        {
            // Wrong root element: "Application" instead of "ApplicationDescriptor".
            Assert.Throws<ApplicationDescriptorFailedToLoadException>(() => ApplicationDescriptor.FromXml("<Application />"));
            // Id, domain, name and version are present, but the required ReporterSettings are
            // missing, so loading still fails.
            Assert.Throws<ApplicationDescriptorFailedToLoadException>(() => ApplicationDescriptor.FromXml(
                "<ApplicationDescriptor><ApplicationId>{0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}</ApplicationId><Domain>D</Domain><Name>N</Name><Version>1</Version></ApplicationDescriptor>"));
        }

        [Fact]
        public void AnUnregisteredApplicationHasNoUpdates()
        {
            // This id was never registered, so the model's constructor throws before any update
            // work starts.
            Assert.Throws<ApplicationNotRegisteredException>(() => new UpdateManagerModel("{0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F1}"));
        }
    }
}
