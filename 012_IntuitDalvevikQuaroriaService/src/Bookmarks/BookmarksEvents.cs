using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Service.Bookmarks
{
    /// <summary>
    /// Events that may be generated from the BookmarksService
    /// </summary>
    public abstract class BookmarksEvents
    {
        /// <summary>
        /// The constructor is protected so the class is never created directly and serves only as a
        /// holder for the event name constants.
        /// </summary>
        protected BookmarksEvents()
        {
        }

        /// <summary>
        /// Sent when a user bookmarks a location. Sent with CurrentBookmark as the Dataobject
        /// </summary>
        public static readonly string UserCreatedBookmark = "Intuit.Dalvevik.Quaroria.Service.UserCreatedBookmark";

    }
}
