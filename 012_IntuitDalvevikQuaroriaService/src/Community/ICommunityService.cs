using System;
using System.Windows.Forms;
using Intuit.Dalvevik.Quaroria.Service.CommandHandler;

namespace Intuit.Dalvevik.Quaroria.Service.Community
{
    public static class CommunityConst
    {
        /// <summary>
        /// This name is used for the connectivity notification, and its event data is a
        /// ConnectionChangedEventArgs.
        /// </summary>
        public const String ConnectivityChanged = "Intuit.Dalvevik.Quaroria.Service.Community.ConnectivityChanged"; //ConnectionChangedEventArgs.cs
        
    }
    /// <summary>
    /// ICommunityService provides the web page that's full of content to help the user file his or her return.
    /// </summary>
    public interface ICommunityService
    {
        /// <summary>
        /// Set the filter for the topic/community list.  Filters Are displayed with a "Related:" prefix.
        /// </summary>
        String Tags { get; set; }
        /// <summary>
        /// Read-only, unlike Tags.
        /// </summary>
        String ScreenTitle { get; }



       /// <summary>
        /// Starts the community service.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the community service.
        /// </summary>
        void Stop();


        /// <summary>
        /// Refreshes the Live community control if the tag changed.
        /// </summary>
        void Refresh();

        /// <summary>
        /// This is a Windows Forms UserControl, unlike the WPF control that bookmarks use.
        /// </summary>
        UserControl LiveCommunityControl { get; }

        /// <summary>
        /// Raised when connectivity changes. IsConnected in the event data carries the new state.
        /// </summary>
        event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

    }
}
