/*
 * Saves a return to a temporary folder and opens it again through the tax container persistence
 * service, with and without a password. The two engine interfaces are answered by RealProxy
 * objects that share one EngineState. A test sets the TaxML that a save reads, and afterwards
 * reads the TaxML that an open handed to the engine. The constructor creates the folder, registers
 * both proxies in Ioc and then initializes the service, and Dispose deletes the folder. Open
 * resets the authentication manager before it sets a password, so each open starts without the
 * credentials of the last one.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Quaroria.Service.Authentication;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.TaxPersistence;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.Service.TaxPersistence.Tests
{
    public class TaxContainerPersistenceServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own random folder and
        /// no test sees another's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The single object behind both proxies, so the TaxML a save reads and the TaxML an open
        /// loads pass through the same place.
        /// </summary>
        private readonly EngineState engine = new EngineState();

        public TaxContainerPersistenceServiceTests()
        {
            Directory.CreateDirectory(folder);
            // Every call on the returned proxy is routed to Engine.Invoke, which answers by method
            // name.
            Ioc.Register<ITaxDataModelService>((ITaxDataModelService)new Engine(typeof(ITaxDataModelService), engine).GetTransparentProxy());
            Ioc.Register<ITaxDocument>((ITaxDocument)new Engine(typeof(ITaxDocument), engine).GetTransparentProxy());
            TaxContainerPersistenceService.Instance.InitializeTaxContainerPersistence();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private TaxReturnProject Open(string path, string password)
        {
            // The manager is a singleton, so a password or credentials left by an earlier open
            // would otherwise carry over; a null password then means none is supplied.
            TaxContainerAuthenticationManager.Instance.ResetTaxContainerAuthenticationProperties();
            TaxContainerAuthenticationManager.Instance.Password = password;
            // The context carries only the runtime id "rt" and the file path; any password comes
            // from the manager set just above.
            return TaxContainerPersistenceService.Instance.CreateTaxReturnProject(new CreateTaxReturnProjectContext("rt") { PersistenceName = path });
        }

        [Fact]
        public void AReturnIsSavedAndOpenedAgain()
        {
            string path = Path.Combine(folder, "Jane.tax");
            // The save reads this text through GetTaxML, and it is what the later open is expected
            // to hand back.
            engine.TaxML = "<TaxML>1040</TaxML>";
            TaxReturnProject saved = TaxContainerPersistenceService.Instance.PersistTaxReturnProject(new PersistTaxReturnProjectContext("rt", "p1", path));
            // The project's name is the file name without its extension.
            Assert.Equal("Jane", saved.Name);
            Assert.False(saved.Dirty);

            // Clearing TaxML shows the open does not depend on it: LoadedTaxML is set only from
            // the context's TaxMLData.
            engine.TaxML = null;
            TaxReturnProject opened = Open(path, null);
            // The proxy records TaxMLData only when the context is flagged as a TaxML file, so
            // this proves the saved text came back from the file as TaxML.
            Assert.Equal("<TaxML>1040</TaxML>", engine.LoadedTaxML);
            Assert.Equal(path, opened.PersistenceName);
            // An open without a password leaves ShowPasswordDialog true; the protected open below
            // leaves it false.
            Assert.True(TaxContainerPersistenceService.Instance.ShowPasswordDialog());
        }

        [Fact]
        public void APasswordProtectedReturnOpensOnlyWithItsPassword()
        {
            string path = Path.Combine(folder, "Protected.tax");
            engine.TaxML = "<TaxML>secret</TaxML>";
            var project = new TaxReturnProject("rt", "p1");
            TaxContainerAuthenticationManager.Instance.Password = "s3cret";
            // The first call adds the manager's password to the project; a second call on the same
            // project returns false.
            Assert.True(TaxContainerPersistenceService.Instance.AddPasswordToTaxContainerReturn(project));
            Assert.False(TaxContainerPersistenceService.Instance.AddPasswordToTaxContainerReturn(project));
            // This overload takes the project itself, so the password added above is saved with
            // the file.
            TaxContainerPersistenceService.Instance.PersistTaxReturnProject(new PersistTaxReturnProjectContext(project, path));

            // A wrong password and a missing one fail with different codes, which the exception
            // carries as an int Code.
            Assert.Equal((int)AuthenticationResultCode.InvalidPassword, Assert.Throws<AuthenticationServiceOperationException>(() => Open(path, "wrong")).Code);
            Assert.Equal((int)AuthenticationResultCode.CredentialsRequired, Assert.Throws<AuthenticationServiceOperationException>(() => Open(path, null)).Code);
            // Neither failed open reached the engine, so nothing was loaded.
            Assert.Null(engine.LoadedTaxML);

            // The password the user gives when asked comes with the context.
            TaxContainerAuthenticationManager.Instance.ResetTaxContainerAuthenticationProperties();
            // The manager holds no password after the reset, so the credentials on the context are
            // what unlock the file, and on success they are copied into the manager, as asserted
            // below.
            var context = new CreateTaxReturnProjectContext("rt") { PersistenceName = path, Credentials = new AuthenticationCredentialsData { Password = "s3cret" } };
            Assert.NotNull(TaxContainerPersistenceService.Instance.CreateTaxReturnProject(context));
            Assert.Equal("<TaxML>secret</TaxML>", engine.LoadedTaxML);
            Assert.Equal("s3cret", TaxContainerAuthenticationManager.Instance.Password);
            Assert.False(TaxContainerPersistenceService.Instance.ShowPasswordDialog());

            // Another return's password is checked the same way (a transfer of last year's file).
            var files = FileProtectionService.Instance;
            // Authenticate checks a file without opening it: missing, wrong and right credentials
            // give three different codes, and a plain text file gives Unknown.
            Assert.Equal(AuthenticationResultCode.CredentialsRequired, files.Authenticate(path, null));
            Assert.Equal(AuthenticationResultCode.InvalidPassword, files.Authenticate(path, new AuthenticationCredentialsData { Password = "wrong" }));
            Assert.Equal(AuthenticationResultCode.OK, files.Authenticate(path, new AuthenticationCredentialsData { Password = "s3cret" }));
            File.WriteAllText(Path.Combine(folder, "text.tax"), "not a container");
            Assert.Equal(AuthenticationResultCode.Unknown, files.Authenticate(Path.Combine(folder, "text.tax"), null));
        }

        /// <summary>
        /// The engine as the service uses it: it gives the return's TaxML and builds a return from TaxML.
        /// </summary>
        private class EngineState
        {
            public string TaxML { get; set; }

            public string LoadedTaxML { get; set; }
        }

        /// <summary>
        /// Serves whichever interface it was built for; any method other than the two it names
        /// returns null.
        /// </summary>
        private class Engine : RealProxy
        {
            private readonly EngineState state;

            public Engine(Type type, EngineState state)
                : base(type)
            {
                this.state = state;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    case "GetTaxML":
                        result = state.TaxML;
                        break;
                    case "CreateTaxReturnProject":
                        var context = (CreateTaxReturnProjectContext)call.Args[0];
                        // A context that is not flagged as a TaxML file clears LoadedTaxML to
                        // null.
                        state.LoadedTaxML = context.IsTaxMLFile ? context.TaxMLData : null;
                        // The new project keeps the context's runtime id and gets the fixed id
                        // "p1".
                        result = new TaxReturnProject(context.RuntimeId, "p1");
                        break;
                }

                // With no out arguments, ReturnMessage hands result back as the call's return
                // value.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
