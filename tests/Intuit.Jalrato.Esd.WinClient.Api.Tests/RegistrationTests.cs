using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Xunit;

namespace Intuit.Jalrato.Esd.WinClient.Api.Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void RegistersAnApplicationAndItsComponentsThenUnregistersThem()
        {
            using (var app = new RegisteredApplication())
            {
                Assert.False(RegistrationManager.IsRegistrationRequired(app.Id));
                Assert.False(RegistrationManager.IsRegistrationRequired(app.Id, app.ComponentId));
                Assert.True(RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));

                RegistrationManager.DisableComponent(app.Id, app.ComponentId);
                Assert.False(RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));
                RegistrationManager.EnableComponent(app.Id, app.ComponentId);
                Assert.True(RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));

                RegistrationManager.Unregister(app.Id, app.ComponentId);
                Assert.Throws<ComponentNotRegisteredException>(() => RegistrationManager.IsComponentEnabled(app.Id, app.ComponentId));
                RegistrationManager.Unregister(app.Id);
                Assert.True(RegistrationManager.IsRegistrationRequired(app.Id));
            }
        }
    }
}
