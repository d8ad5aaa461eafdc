namespace Intuit.Dalvevik.Quaroria.Kernel
{
    using System.Diagnostics;
    using Intuit.Dalvevik.Map.Mediator;

    /// <summary>
    /// The mediators that the services share: commands sent to them, events they raise.
    /// </summary>
    public static class ServiceMediator
    {
        private static readonly ICommandMediator commandMediator = new LocalCommandMediator();
        private static readonly IEventMediator eventMediator = new LocalEventMediator();

        public static ICommandMediator CommandMediator
        {
            get { return commandMediator; }
        }

        public static IEventMediator EventMediator
        {
            get { return eventMediator; }
        }
    }

    public static class JumpToUrl
    {
        /// <summary>
        /// Opens the address in the desktop's browser.
        /// </summary>
        public static void StartBrowserAtUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }

    /// <summary>
    /// What is known of this run of the application.
    /// </summary>
    public interface IApplicationSessionAttribute
    {
        bool IsFirstLaunchAfterInstallation { get; set; }
    }

    public class ApplicationSessionAttribute : IApplicationSessionAttribute
    {
        private static readonly ApplicationSessionAttribute instance = new ApplicationSessionAttribute();

        public static ApplicationSessionAttribute Instance
        {
            get { return instance; }
        }

        public bool IsFirstLaunchAfterInstallation { get; set; }
    }
}
