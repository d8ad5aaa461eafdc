namespace Intuit.Jalrato.Esd.WinClient.Api.Content
{
    /// <summary>
    ///   Specifies the download state of a delivery package.
    /// </summary>
    public enum DeliveryPackageDownloadPhase
    {
        /// <summary>
        /// Explicit numbers keep each phase's value fixed, independent of member order.
        /// </summary>
        ReadyToDownload = 0,
        Downloading = 1,
        DownloadCompleted = 2
    }
}
