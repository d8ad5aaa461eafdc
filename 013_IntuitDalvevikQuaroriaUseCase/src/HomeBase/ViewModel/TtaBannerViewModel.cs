/*
 * Builds the banner's click command. Each click publishes a TTA_Banner_Click metric that records
 * where the click came from and whether the user has returns. It then opens the landing page read
 * from the product URL configuration.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel
{
    using System.Windows.Input;
    using Intuit.Dalvevik.Map;
    using Intuit.Dalvevik.Map.Mediator;
    using Intuit.Dalvevik.Map.ViewModel;
    using Intuit.Dalvevik.Quaroria.Kernel;
    using Intuit.Dalvevik.Quaroria.Kernel.Config;

    /// <summary>
    /// The home screen's banner for the online product: its click opens the landing page that the
    /// product's web addresses name, and sends the click as a metric.
    /// </summary>
    public class TtaBannerViewModel : ViewModelBase
    {
        private const string LandingPageUrlKey = "OnLine.TTALandingPageUrl";

        private readonly string source;
        private readonly bool containsExistingReturns;

        public TtaBannerViewModel(string source, bool containsExistingReturns)
        {
            this.source = source;
            this.containsExistingReturns = containsExistingReturns;
        }

        public ICommand OpenLandingPageCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // userType is "hasExistingReturns" when the constructor was told the user has
                    // returns, and "firstLaunch" otherwise.
                    var data = new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "clickFrom", this.source },
                        { "userType", this.containsExistingReturns ? "hasExistingReturns" : "firstLaunch" },
                    };
                    // The metric goes out before the browser starts, so it is already published if
                    // opening the page fails.
                    ServiceMediator.EventMediator.Publish("Intuit.Dalvevik.Map.MetricsEvent", this, new MetricsAggregatorEventArgs("TTA_Banner_Click", data));
                    // When the key is missing, an empty string is passed on as the address.
                    JumpToUrl.StartBrowserAtUrl(ConfigManager.GetString(ConfigConst.ProductUrlConfiguration, LandingPageUrlKey, string.Empty));
                });
            }
        }
    }
}
