namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Set of constants for sidebar notifications.
    /// </summary>
    public abstract class SideBarEvents
    {
        /// <summary>
        /// Constant for Live Community visibility change
        /// </summary>
        public const string LiveCommunityVisibilityChange = "Intuit.Dalvevik.Quaroria.Service.Interview.SideBarEvents.LiveCommunityVisibilityChange";

    }
}
