namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess
{
    /// <summary>
    ///   Specifies the kind of a logged activity.
    /// </summary>
    internal enum ActivityType
    {
        /// <summary>
        /// Explicit numbers keep each kind's value fixed, independent of member order.
        /// </summary>
        Install = 0,
        Download = 1,
        CheckForUpdates = 2,
        System = 3,
        Registration = 4
    }
}
