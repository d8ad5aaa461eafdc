using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Interface providing clean topic transition and supporting intelligent sidebar component teardown
    /// </summary>
    public interface ISideBarHost
    {
        /// <summary>
        /// Get or set whether the LiveCommunity Sidebar is visible
        /// </summary>
        Boolean LiveCommunityVisible { get; set; }

        /// <summary>
        /// Get or set whether the Bookmarks Sidebar is visible
        /// </summary>
        Boolean BookmarksVisible { get; set; }

        /// <summary>
        /// Get whether the ProductUpgrade Sidebar is visible.
        /// </summary>
        Boolean ProductUpgradeVisible { get; }
    }
}
