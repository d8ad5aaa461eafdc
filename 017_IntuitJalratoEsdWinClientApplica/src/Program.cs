using System.ServiceProcess;

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    internal static class Program
    {
        /// <summary>
        /// Runs the service under the service control manager (mono-service on Mono).
        /// </summary>
        private static void Main()
        {
            ServiceBase.Run(new AlsaRioService());
        }
    }
}
