namespace Intuit.Tax.Installers.Setup
{
    using Intuit.Dalvevik.Map;

    /// <summary>
    /// The one member of part 020's ApplicationUtils that its LocalEventMediator (compiled into this
    /// assembly) calls; it writes to the application log.
    /// </summary>
    internal static class ApplicationUtils
    {
        internal static void WriteLiteLog(string message)
        {
            Logger.Instance().Error(message);
        }
    }
}
