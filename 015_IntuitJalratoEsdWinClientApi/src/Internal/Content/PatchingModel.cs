namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    /// <summary>
    ///   Specifies how patches are applied.
    /// </summary>
    internal enum PatchingModel
    {
        /// <summary>
        /// Explicit numbers keep each model's value fixed, independent of member order.
        /// </summary>
        Custom = 0,
        LeapFrog = 1,
        Sequential = 2,
        Cumulative = 3
    }
}
