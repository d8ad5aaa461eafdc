namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.UX
{
    /// <summary>
    ///   Specifies whether a dialog is shown within the calling process or in a separate one.
    /// </summary>
    public enum UXProcessType
    {
        /// <summary>
        /// Explicit numbers keep each process type's value fixed, independent of member order.
        /// </summary>
        InProcess = 0,
        OutOfProcess = 1
    }
}
