namespace Intuit.Dalvevik.Quaroria.UseCase.Startup.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Map.Mediator;
    using Intuit.Dalvevik.Map.ViewModel;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;

    /// <summary>
    /// The licence agreement: shown until the user accepts it (the preference
    /// "Intuit.Dalvevik.Quaroria.UseCase.Startup.LicenseAccepted").
    /// </summary>
    public class LicenseViewModel : ViewModelBase
    {
        private const string AcceptedKey = "Intuit.Dalvevik.Quaroria.UseCase.Startup.LicenseAccepted";

        public static bool IsShowLicense()
        {
            return !ConfigManager.GetBoolean(ConfigConst.WntaPreferences, AcceptedKey, false);
        }

        /// <summary>The licence text, from the file next to the program ("License.txt").</summary>
        public string LicenseText
        {
            get
            {
                string path = PathFinder.CombineWithAbsolutePathOfCallingAssembly("License.txt");
                return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : string.Empty;
            }
        }

        public void Accept()
        {
            ConfigManager.SetBoolean(ConfigConst.WntaPreferences, AcceptedKey, true);
        }
    }

    /// <summary>
    /// For tax developers: picks the form set folder (under the configured forms root) that the
    /// engine reads, as the product configuration's "EngineOptions.FormPath1".
    /// </summary>
    public class TaxDevGroupSelectionViewModel : ViewModelBase
    {
        private const string FormsRootKey = "EngineOptions.FormsRoot";
        private const string FormPathKey = "EngineOptions.FormPath1";

        public TaxDevGroupSelectionViewModel()
        {
            string root = ConfigManager.GetString(ConfigConst.ProductConfiguration, FormsRootKey, string.Empty);
            this.FormPathItems = string.IsNullOrEmpty(root) ? new List<string>() : TaxDevTools.findFormsetsInDir(root);
        }

        public IList<string> FormPathItems { get; private set; }

        public string SelectedFormPath { get; set; }

        public ICommand LaunchCommand
        {
            get { return new RelayCommand(() => this.Launch(this.SelectedFormPath), () => !string.IsNullOrEmpty(this.SelectedFormPath)); }
        }

        public bool IsOnlyOneFormPathItem()
        {
            return this.FormPathItems.Count == 1;
        }

        public void LaunchWithOnlyFormPathItem()
        {
            this.Launch(this.FormPathItems.Single());
        }

        private void Launch(string formPath)
        {
            ConfigManager.SetString(ConfigConst.ProductConfiguration, FormPathKey, formPath);
        }
    }
}
