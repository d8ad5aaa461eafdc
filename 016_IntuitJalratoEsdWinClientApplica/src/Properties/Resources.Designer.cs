namespace Intuit.Jalrato.Esd.WinClient.Application.Update.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager sResourceManager =
            new ResourceManager("Intuit.Jalrato.Esd.WinClient.Application.Update.Properties.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string DeclinedLicenseAgreementText
        {
            get { return sResourceManager.GetString("DeclinedLicenseAgreementText", Culture); }
        }

        internal static string DownloadRequiredNoInternetText
        {
            get { return sResourceManager.GetString("DownloadRequiredNoInternetText", Culture); }
        }

        internal static string TellUserManuallyRestartComputerText
        {
            get { return sResourceManager.GetString("TellUserManuallyRestartComputerText", Culture); }
        }
    }
}
