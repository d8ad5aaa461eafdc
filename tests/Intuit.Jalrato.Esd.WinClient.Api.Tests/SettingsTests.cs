/*
 * Tests the application settings API on a temporary registration. The first test writes
 * application and component settings and reads them back through new settings objects, including a
 * setting whose service call fails. The second test shows how the answer to whether elevation is
 * needed depends on the elevated utilities being reachable over the client's IPC pipe; it
 * publishes them for the duration of one assertion.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Ipc;
using Xunit;

namespace Intuit.Jalrato.Esd.WinClient.Api.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ChangedSettingsPersist()
        {
            // Settings exist only for a registered application, so every test works inside a
            // registration that is removed at the end.
            using (var app = new RegisteredApplication())
            {
                ApplicationSettings settings = ConfigurationManager.GetSettings(app.Id);
                settings.AutoUpdateSetting = AutomaticUpdateSetting.AutoDownload;
                // Only the time of day and the days of the schedule are read back; the date part
                // is not compared.
                settings.AutoInstallSchedule = new InstallSchedule(new DateTime(2000, 1, 1, 3, 30, 0), DaysOfWeek.Monday | DaysOfWeek.Friday);
                // Settings of the component are separate from those of the application; setting
                // AutoInstall here does not change the application's AutoDownload.
                ConfigurationManager.GetSettings(app.Id, app.ComponentId).AutoUpdateSetting = AutomaticUpdateSetting.AutoInstall;
                // the shared-downloads client service is not here: the setting is kept, the service is not told
                Assert.Throws<RequestedServiceNotAvailableException>(() => settings.SharedDownloadsClient = true);

                // Fresh settings objects read from the store, so the asserted values show what was
                // saved, not what an object held in memory.
                ApplicationSettings back = ConfigurationManager.GetSettings(app.Id);
                Assert.Equal(AutomaticUpdateSetting.AutoDownload, back.AutoUpdateSetting);
                Assert.Equal(DaysOfWeek.Monday | DaysOfWeek.Friday, back.AutoInstallSchedule.DaysOfWeek);
                Assert.Equal(new TimeSpan(3, 30, 0), back.AutoInstallSchedule.TimeOfDay.TimeOfDay);
                // The setting whose assignment threw is true, because it was stored before the
                // service call failed.
                Assert.True(back.SharedDownloadsClient);
                Assert.Equal(AutomaticUpdateSetting.AutoInstall, ConfigurationManager.GetSettings(app.Id, app.ComponentId).AutoUpdateSetting);
            }
        }

        [Fact]
        public void TheElevatedUtilitiesAnswerOverIpc()
        {
            using (var app = new RegisteredApplication())
            {
                // without the service, elevation is assumed to be needed
                Assert.True(ConfigurationManager.GetSettings(app.Id).ElevationNeededToSetSharedDownloadsClientOrServer);

                // Publishes an IPC server channel on the pipe name the client connects to, so
                // calls made through the proxy reach the object marshalled below.
                var channel = new IpcChannel(new Hashtable { { "portName", NetworkUtilities.IpcPipeName } }, null, null);
                ChannelServices.RegisterChannel(channel, false);
                // Serves a local ElevatedUtilities at the URI where the proxy looks for it.
                ObjRef served = RemotingServices.Marshal(new ElevatedUtilities(), ElevatedUtilitiesProxy.Uri);
                try
                {
                    // the firewall rules are not available here, so no change needs elevation
                    Assert.False(ConfigurationManager.GetSettings(app.Id).ElevationNeededToSetSharedDownloadsClientOrServer);
                }
                finally
                {
                    // Disconnect needs the object reference, so the ObjRef is unmarshalled back
                    // into it first; then the channel is removed, so tests that follow again find
                    // no service.
                    RemotingServices.Disconnect((MarshalByRefObject)RemotingServices.Unmarshal(served));
                    ChannelServices.UnregisterChannel(channel);
                }
            }
        }
    }
}
