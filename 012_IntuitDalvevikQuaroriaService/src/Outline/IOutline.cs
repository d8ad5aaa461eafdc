/*
 * Declares the outline's read-only collections of categories, subcategories and topics, together
 * with the current item and its hierarchy. It also covers building topics and entry point maps,
 * moving between items and bookmarks, and saving bookmarks and attachment info as strings. Three
 * events tell subscribers about changes and build requests.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    using System;
    using System.Collections.Generic;
    using Interview;

    public interface IOutline
    {
        ICollection<OutlineItem> Categories { get; }
        ICollection<OutlineItem> SubCategories { get; }
        ICollection<OutlineItem> TopicList { get; }
        ICollection<OutlineItem> CurrentItemHierarchy { get; }
        OutlineItem CurrentItem { get; }
        string CurrentTopic { get; }
        string CurrentSubTopic { get; }
        BookmarkElement CurrentBookmark { get; }
        OutlineItem CurrentVisibleItem { get; }

        List<SearchItem> KeywordList { get; }
        bool CanSearch { get; }

        /// <summary>
        /// Both the parent and the child entry are passed together with their own fsid strings.
        /// </summary>
        void AddStateSubTopic(TopicListEntry parentTopic, string parentFsid, TopicListEntry topic, string fsid);
        void GotoItem(OutlineItem item);
        void BuildTopic(TopicListEntry topic, string stateId, string cityId);
        void AddEntryPointMap(EntryPointMap entryPointMap);

        // navigation to advanced pages/dialogs (like Install, Reports, Review&File)
        bool GotoBookmark(BookmarkElement bookmark);
        string LoadBookmarks();
        /// <summary>
        /// Returns bool, so a failed store is reported to the caller and not thrown.
        /// </summary>
        bool StoreBookmarks(string bookmarks);

        string LoadAttachmentsInfo();
        /// <summary>
        /// Same string round trip as the bookmark pair, returning bool from the store call.
        /// </summary>
        bool StoreAttachmentsInfo(string attachmentsInfo);

        bool GotoInterviewForAttachment(AttachmentsInfoElement attchmentsInfo);

        /// <summary>
        /// One overload picks a topic by name and the other by a byte signature; both take the main
        /// flag.
        /// </summary>
        void ActivateTopic(string name, bool main);
        void RefreshOutline();
        void ActivateTopic(ICollection<byte> sig, bool main);
        void RebuildTheTabBar();
        void RebuildTheTabBar2();

        // they are used by the main frame
        event EventHandler<EventArgs> ChangedCurrentItem;
        /// <summary>
        /// Raised with BuildTopicsEventArgs, and BuildEntryPointMap carries EntryPointEventArgs.
        /// </summary>
        event EventHandler<BuildTopicsEventArgs> BuildTopics;
        event EventHandler<EntryPointEventArgs> BuildEntryPointMap;
    }
}
