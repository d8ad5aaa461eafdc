namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// This class contains the specifics needed for Zoom events and requests - This can be
    /// expanded to include many controls on the interview side.  For now it is a fairly simple
    /// structure since it is focusing on zoom.
    /// </summary>
    public abstract class Zoom
    {
        /// <summary>
        /// Constant for Zoom request
        /// </summary>
        public static readonly string ZoomRequest = "Intuit.Dalvevik.Quaroria.Service.ZoomRequest";
    }
}
