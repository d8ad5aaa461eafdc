namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    ///   Specifies the method used to connect to the Internet.
    /// </summary>
    public enum InternetConnectionMethod
    {
        /// <summary>
        /// Explicit values fix each member's number, so reordering members does not change it.
        /// </summary>
        Default = 0,
        InternetClient = 1
    }
}
