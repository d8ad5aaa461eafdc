/*
 * Shows an offer and, when its command runs, asks a configured web endpoint for a landing URL,
 * opens that URL in the browser, and reports any failure in an error dialog. The constructor may
 * record an impression metric. The command records a click metric, builds the endpoint address,
 * checks the network, calls the service through an IWebResponse resolved from the container,
 * parses the JSON reply and branches on the result. Each call that gets a usable reply, a bad
 * reply or no reply publishes one of three outcome metrics, and both failure paths share one
 * error-dialog helper.
 */
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.Mediator;
using Intuit.Dalvevik.Map.Net;
using Intuit.Dalvevik.Map.UI;
using Intuit.Dalvevik.Map.UI.Wpf;
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Kernel;
using Intuit.Dalvevik.Quaroria.Kernel.Config;
using Intuit.Dalvevik.Quaroria.Service;
using Intuit.Dalvevik.Quaroria.Service.EasyStep;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Windows.Input;

namespace Intuit.Dalvevik.Quaroria.UseCase.HomeBase.ViewModel.Personal
{
    public class AmazonQuickenOfferViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor; chooses the userType metric value for both impression and
        /// click: true gives hasExistingReturns, false gives firstLaunch.
        /// </summary>
        private readonly bool _containsExistingReturns;

        /// <summary>
        /// Names an entry in the product URL configuration whose address is a format string, filled
        /// in with the edition and machine id before each call.
        /// </summary>
        private const string EndpointAmazonSkuQuickenOffer = "Endpoint.AmazonSkuQuickenOffer";
        public const string OriginSourceView = "view";
        public const string OriginSourceMenuItem = "menuItem";

        private const string QuickenamazonofferApiSuccess = "QuickenAmazonOffer_API_Success";
        private const string QuickenamazonofferApiBadResponse = "QuickenAmazonOffer_API_Bad_Response";
        private const string QuickenamazonofferApiNoResponse = "QuickenAmazonOffer_API_NO_Response";

        private const string QuickenAPIBadResponseErrorMessage = "Oops, we had a hiccup!\n\nWe can’t connect to Quicken right now. Please try again later.";
        private const string QuickenAPINoConnectivityErrorMessage = "To access your Quicken offer, you need to be connected to the internet.\n\nPlease check your internet connection. Also, make sure your computer security (firewall and anti-virus programs) is set up to allow TurboTax to connect to the internet.";

        /// <summary>
        /// source must not be null, since Equals is called on it; the impression metric goes out
        /// only for "view", matched ignoring case, and only while the offer flag is on.
        /// </summary>
        public AmazonQuickenOfferViewModel(string source, bool containsExistingReturns = false)
        {
            _containsExistingReturns = containsExistingReturns;

            if (source.Equals(OriginSourceView, StringComparison.InvariantCultureIgnoreCase) &&
                IsAmazonQuickenOfferApplicable)
            {
                var metricsData = new Dictionary<string, string>();
                metricsData["userType"] = _containsExistingReturns ? "hasExistingReturns" : "firstLaunch";

                UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null,
                    new MetricsAggregatorEventArgs("Amazon_TRM_Impression", metricsData));
            }
        }

        public bool IsAmazonQuickenOfferApplicable
        {
            get
            {
                // Read on each access; a missing entry yields false, so the offer stays off unless
                // it is configured.
                return ConfigManager.GetBoolean(ConfigConst.ProductAttributes, "Attributes.AmazonQuickenOfferEnabled", false);
            }
        }

        private RelayCommand<string> myAmazonOfferCommand;

        /// <summary>
        /// Call quicken api to go to quicken landing page.
        /// collect metrics about button clicked for quicken offer button and the user type
        /// </summary>
        public ICommand AmazonOfferCommand
        {
            get
            {
                if (this.myAmazonOfferCommand == null)
                {
                    this.myAmazonOfferCommand = new RelayCommand<string>((param) => this.ExecuteAmazonOfferCommand(param));
                }
                return this.myAmazonOfferCommand;
            }
        }

        private void ExecuteAmazonOfferCommand(string param)
        {
            // metrics about user type
            var metricsData = new Dictionary<string, string>();
            metricsData["clickFrom"] = param;
            metricsData["userType"] = _containsExistingReturns ? "hasExistingReturns" : "firstLaunch";

            UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null,
                new MetricsAggregatorEventArgs("Amazon_TRM_Click", metricsData));

            Endpoint endpoint = EndpointBuilder.EndpointFromConfigDefault(ConfigConst.ProductUrlConfiguration, EndpointAmazonSkuQuickenOffer);
            var attributes = ConfigManager.GetConfiguration(ConfigConst.ProductAttributes);
            // Fills placeholder {0} with the configured edition and {1} with the machine id.
            endpoint.Address = string.Format(endpoint.Address, attributes.GetString("Edition"), EasyStepActions.MachineId);

            // Checked after the click metric, so offline clicks are still counted; this path shows
            // the connectivity message and publishes no outcome metric.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                ShowQuickenResponseError(QuickenAPINoConnectivityErrorMessage);
                return;
            }

            // With no IWebResponse registered, the method ends with no dialog and no outcome
            // metric.
            IWebResponse webResponse = Ioc.TryResolve<IWebResponse>();
            if (webResponse != null)
            {
                var json = webResponse.GetResponse(endpoint, false);
                if (json != null)
                {
                    QuickenResponseJson quickenResponseJson = null;
                    try
                    {
                        // Json.NET throws on a malformed body; the exception is logged and the
                        // null result falls through to the bad-response branch.
                        quickenResponseJson = JsonConvert.DeserializeObject<QuickenResponseJson>(json);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance().Error("Unable to read JSON response from Quicken Amazon Offer API", ex);
                    }

                    // Success needs a non-empty urllink; urlname is not read. E.g. {"urllink":""}
                    // publishes the bad-response metric and shows the error dialog.
                    if (quickenResponseJson != null && !string.IsNullOrEmpty(quickenResponseJson.urllink))
                    {
                        UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null,
                            new MetricsAggregatorEventArgs(QuickenamazonofferApiSuccess, null));

                        Kernel.JumpToUrl.StartBrowserAtUrl(quickenResponseJson.urllink);
                    }
                    else
                    {
                        UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null,
                            new MetricsAggregatorEventArgs(QuickenamazonofferApiBadResponse, null));

                        ShowQuickenResponseError(QuickenAPIBadResponseErrorMessage);
                    }
                }
                else // no response received from Quicken API -- Display an error message 
                {
                    // A null body gets its own metric but the same message as a bad response.
                    UseCaseMeditor.EventMediator.Publish(UseCaseEvents.MetricsEvent, null,
                        new MetricsAggregatorEventArgs(QuickenamazonofferApiNoResponse, null));
                    ShowQuickenResponseError(QuickenAPIBadResponseErrorMessage);
                }
            }
        }

        private void ShowQuickenResponseError(string errorMessage)
        {
            // Builds an error alert with one OK button, wraps it in a WPF dialog proxy and
            // publishes it as an AlertPrompt command with the proxy as sender.
            AlertEventArgs args = new AlertEventArgs(errorMessage);
            args.Caption = "TurboTax";
            args.Icon = MessageBoxIcon.Error;
            args.Buttons = MessageBoxButtons.OK;

            IDialogPromptProxy proxy = new WpfDialogPromptProxy(new Service.Reporter.AlertDialog(args));
            UseCaseMeditor.CommandMediator.Publish(UseCaseCommands.AlertPrompt, proxy, args);
        }
    }

    /// <summary>
    /// Json.NET fills these properties from the response keys by name; keys without a matching
    /// property are ignored.
    /// </summary>
    [JsonObject]
    internal class QuickenResponseJson
    {
        public string urlname { get; set; }

        public string urllink { get; set; }
    }
}
