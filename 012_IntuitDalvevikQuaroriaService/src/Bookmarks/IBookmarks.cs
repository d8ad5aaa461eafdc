using System;
using System.Windows.Controls;
using Intuit.Dalvevik.Quaroria.Service.Interview;

namespace Intuit.Dalvevik.Quaroria.Service.Bookmarks
{
    /// <summary>
    /// The service keeps at most one bookmark: AddBookmark replaces the previous one and
    /// ClearBookmark removes it. The lifecycle methods are Initialize, Start and Stop.
    /// </summary>
    public interface IBookmarks
    {
        /// <summary>
        /// Starts the bookmark's service
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the bookmark's service
        /// </summary>
        void Stop();

        /// <summary>
        /// Initializes the bookmark's service
        /// </summary>
        void Initialize();

        /// <summary>
        /// Current bookmark
        /// </summary>
        BookmarkElement CurrentBookmark { get; }

        ///<summary>
        ///Number of Bookmarks </summary>
        int NumberOfBookmarks { get; }

        /// <summary>
        /// Adds a bookmark for the current location in the Tax Tree. Will overwrite any previous bookmark.
        /// Using BookmarkSystemMessage.MessageCode the display of the UserControl is chosen
        /// By adding a bookmark, the BookmarkEnabledChanged event will be triggered to enable the display of the BookmarksControl.
        /// </summary>
        void AddBookmark();

        /// <summary>
        /// Clears the currently saved bookmark. 
        /// </summary>
        void ClearBookmark();


        /// <summary>
        /// Event that is triggered whenever the CurrentBookmark is changed. Triggered when a bookmark is created or cleared
        /// </summary>
        event EventHandler BookmarkEnabledChanged;

        /// <summary>
        /// Gets a value indicating if a new bookmark can be added for the current location. False optionally if the current location is already bookmarked. 
        /// </summary>
        bool AddBookmarkEnabled { get; }

        /// <summary>
        /// Gets theSystemMessage object of the Current location bookmarked (if any).  Null if not bookmarked
        /// </summary>
        object CurrentLocationBookmarked { get; }

        /// <summary>
        /// Gets the control that will display the current bookmark. This control is generally shown as a user message at the top of the interview.
        /// </summary>
        UserControl BookmarksControl { get; }
    }
}
