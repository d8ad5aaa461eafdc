namespace Intuit.Jalrato.Esd.WinClient.Api.Content
{
    /// <summary>
    ///   Specifies the publishing state of a delivery package.
    /// </summary>
    public enum DeliveryPackagePublishingPhase
    {
        /// <summary>
        /// Explicit numbers keep each phase's value fixed, independent of member order.
        /// </summary>
        Author = 0,
        Test = 1,
        Verified = 2,
        Live = 3
    }
}
