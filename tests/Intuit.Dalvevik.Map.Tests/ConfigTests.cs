/*
 * Each test writes App.xml into a new temporary folder and points ConfigManager at that folder, so
 * the configuration "App" is read from App.xml. The tests read values by key and by XPath, write
 * values and read them back after a reload, build objects from type names given in the
 * configuration, and run RelayCommand. Dispose deletes the folder.
 */
using System;
using System.IO;
using Intuit.Dalvevik.Map.Base.Config;
using Intuit.Dalvevik.Map.Mediator;
using Xunit;

namespace Intuit.Dalvevik.Map.Tests
{
    public class ConfigTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ConfigTests()
        {
            Directory.CreateDirectory(folder);
            // The items are a boolean, an XML fragment stored under "Ids" and two type names, only
            // one of which exists.
            File.WriteAllText(Path.Combine(folder, "App.xml"),
                "<Configuration>" +
                "<Item Key='Options.Enabled'>true</Item>" +
                "<Item Key='Ids'><FormSetIDList><FormSetID Key='1120S'>F1120S</FormSetID></FormSetIDList></Item>" +
                "<Item Key='Builder'>System.Text.StringBuilder</Item>" +
                "<Item Key='Wrong'>No.Such.Type</Item>" +
                "</Configuration>");
            // The directory is set only once the file exists.
            ConfigManager.ConfigDirectory = folder;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ValuesAreReadByKeyAndXPath()
        {
            Assert.True(ConfigManager.GetBoolean("App", "Options.Enabled", false));
            Assert.Equal("x", ConfigManager.GetString("App", "Options.Missing", "x"));
            // The XPath is applied to the item's inner XML. When nothing matches, as with Key
            // '1041' below, the default "" comes back.
            Assert.Equal("F1120S", ConfigManager.GetStringUsingXPath("App", "Ids", "/FormSetIDList/FormSetID[@Key='1120S']", ""));
            Assert.Equal("", ConfigManager.GetStringUsingXPath("App", "Ids", "/FormSetIDList/FormSetID[@Key='1041']", ""));
            // A configuration without a file is empty; a missing key gives the default.
            Assert.False(ConfigManager.GetConfiguration("None").GetBoolean("Options.Enabled", false));
        }

        [Fact]
        public void SetValuesAreStoredInTheFile()
        {
            // "Prefs" has no file yet; its value can still be read back after the reload.
            ConfigManager.SetBoolean("Prefs", "ShowTips", true);
            ConfigManager.SetString("App", "Options.Enabled", "false");
            ConfigManager.ConfigDirectory = folder;    // read again from the files

            Assert.True(ConfigManager.GetBoolean("Prefs", "ShowTips", false));
            Assert.False(ConfigManager.GetBoolean("App", "Options.Enabled", true));
            // Rewriting one item leaves the XML held by the "Ids" item intact.
            Assert.Equal("F1120S", ConfigManager.GetStringUsingXPath("App", "Ids", "/FormSetIDList/FormSetID[@Key='1120S']", ""));
        }

        [Fact]
        public void DeclaredObjectsAreBuiltFromTheirTypeName()
        {
            Assert.IsType<System.Text.StringBuilder>(DeclaredBuilder.ObjectFromConfig("App", "Builder"));
            // A missing key throws ConfigModuleException, while a type name that cannot be
            // resolved throws DeclaredObjectModelException.
            Assert.Throws<ConfigModuleException>(() => DeclaredBuilder.ObjectFromConfig("App", "Missing"));
            Assert.Throws<DeclaredObjectModelException>(() => DeclaredBuilder.ObjectFromConfig("App", "Wrong"));
        }

        [Fact]
        public void RelayCommandsRunTheirActionWithTheParameter()
        {
            int runs = 0;
            // canExecute reads runs, so it becomes false once Execute has run one time.
            var command = new RelayCommand(() => runs++, () => runs < 1);
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.False(command.CanExecute(null));

            string given = "none";
            var typed = new RelayCommand<string>(s => given = s);
            typed.Execute("a.tax");
            Assert.Equal("a.tax", given);
            // Null is passed on to the action unchanged.
            typed.Execute(null);
            Assert.Null(given);
            Assert.Throws<ArgumentNullException>(() => new RelayCommand(null));
        }
    }
}
