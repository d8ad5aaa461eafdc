// Stand-in for the web experience player (it runs in the embedded browser, CefSharp, not served): no experience is played.
namespace Intuit.Dalvevik.Quaroria.Service.Fuego.Services
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows;
    using Intuit.Dalvevik.Quaroria.Service.Fuego;

    public class FuegoService : IFuegoService
    {
        private static readonly FuegoService instance = new FuegoService();

        public static FuegoService Instance
        {
            get { return instance; }
        }


        public bool Initialize() { return false; }

        public bool Shutdown() { return false; }

        public FrameworkElement PlayTopic(string topicName, Dictionary<string, string> context) { return default(FrameworkElement); }

        public bool Save() { return false; }

        public void HandleServiceFailures(FuegoServiceOperationException ex) { }

        public event EventHandler UnloadEvent;

        public event EventHandler SaveEvent;

        public Dictionary<string, string> FuegoVersions() { return default(Dictionary<string, string>); }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Fuego
{
    /// <summary>Whether the web experience player may be used: only when the configuration says so.</summary>
    public static class FuegoServiceConfig
    {
        public static bool IsFuegoServiceSupported()
        {
            return Intuit.Dalvevik.Map.ConfigManager.GetBoolean(Intuit.Dalvevik.Quaroria.Kernel.Config.ConfigConst.WntaConfiguration, "Intuit.Dalvevik.Quaroria.Service.Fuego.Supported", false);
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Fuego.WebPlayer
{
    /// <summary>The web player's container: the topic it shows (none, as no player runs).</summary>
    public static class WebPlayerContainerVM
    {
        public static string CurrentTopic { get; set; }
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Replatforming
{
    using System;
    using Intuit.Dalvevik.Map;

    /// <summary>An itemization opened in the web player, as a metrics event.</summary>
    public class DesktopReplatformingItemizationInvoked
    {
        public string TopicName { get; set; }

        public string ItemizedBinding { get; set; }

        public override string ToString()
        {
            return "ItemizationInvoked topic=" + this.TopicName + " binding=" + this.ItemizedBinding;
        }
    }

    /// <summary>
    /// The web player's fallback to the desktop screens: nothing to configure, as no player runs; its
    /// metrics go to the application log.
    /// </summary>
    public class ContingencyController
    {
        private static readonly ContingencyController sharedInstance = new ContingencyController();

        public static ContingencyController SharedInstance
        {
            get { return sharedInstance; }
        }

        public static void SendMetrics(object metricsEvent, bool immediate)
        {
            Logger.Instance().Info("Replatforming metrics: " + metricsEvent);
        }

        public void ConfigureReplatformingFConfigFields()
        {
            Logger.Instance().Trace("Replatforming fields: no web player");
        }
    }
}
