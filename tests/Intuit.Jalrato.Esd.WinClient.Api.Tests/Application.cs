/*
 * Registers a new application with one enabled component for a single test and takes the
 * registration and its data folder away again in Dispose. The ids and the name come from fresh
 * GUIDs, so tests that run at the same time do not share a registration or a delivery target. Xml
 * is the descriptor used for registration; tests edit its text to register the application again,
 * and Channel gives the names under which the test delivery server keeps the application's files.
 */
using System;
using System.IO;
using Intuit.Jalrato.Esd.Client.Common.Utilities;

namespace Intuit.Jalrato.Esd.WinClient.Api.Tests
{
    /// <summary>
    /// An application (with one component) registered for a test through 015's API, unregistered at the end.
    /// </summary>
    public class RegisteredApplication : IDisposable
    {
        /// <summary>
        /// Braced, upper-case GUIDs as ids, the form in which the registration expects application
        /// and component ids.
        /// </summary>
        public readonly string Id = Guid.NewGuid().ToString("B").ToUpperInvariant();
        public readonly string ComponentId = Guid.NewGuid().ToString("B").ToUpperInvariant();
        /// <summary>
        /// A GUID suffix keeps the target name, and with it the server channel, unique for each
        /// test.
        /// </summary>
        public readonly string Name = "Tax" + Guid.NewGuid().ToString("N");

        public RegisteredApplication()
        {
            RegistrationManager.Register(ApplicationDescriptor.FromXml(Xml));
        }

        /// <summary>
        /// The descriptor with ReporterSettings, without which it does not load. RegistrationTests
        /// changes the exact text "&lt;Enabled&gt;true&lt;/Enabled&gt;", so that element must keep
        /// this form.
        /// </summary>
        public string Xml
        {
            get
            {
                return "<ApplicationDescriptor><ApplicationId>" + Id + "</ApplicationId><Domain>DALVEVIK</Domain><Name>" + Name + "</Name><Version>2019</Version>" +
                    "<DisplayName>Tax 2019</DisplayName><ReporterSettings><ProductName>Tax</ProductName><Version>2019</Version>" +
                    "<ProblemReporterSettings><Destination>http://127.0.0.1:47392/problems</Destination></ProblemReporterSettings></ReporterSettings>" +
                    "<ComponentDescriptors><ComponentDescriptor><ComponentId>" + ComponentId + "</ComponentId><Name>Forms</Name><Enabled>true</Enabled></ComponentDescriptor></ComponentDescriptors>" +
                    "</ApplicationDescriptor>";
            }
        }

        /// <summary>
        /// The channel that the delivery server serves the application's packages on (F) and takes its metrics on (T).
        /// </summary>
        public string Channel(string direction)
        {
            // The empty field between "~~" is the empty parent name; for a name TaxX and direction
            // "T" the channel is "DALVEVIK~~TaxX~2019~Windows~T".
            return "DALVEVIK~~" + Name + "~2019~Windows~" + direction;
        }

        public void Dispose()
        {
            // A test may already have unregistered the application itself, so Unregister runs only
            // while the application is still registered.
            if (!RegistrationManager.IsRegistrationRequired(Id))
            {
                RegistrationManager.Unregister(Id);
            }
            // The client keeps per-application data in its own folder, which stays after
            // unregistering and is deleted here.
            string data = ClientDirectoryUtilities.GetApplicationDataDirectory(Id);
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
        }
    }
}
