/*
 * Read-only view of a dialog title and the current bookmark.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    using Interview;

    public interface INavigation
    {
        string DialogTitle { get; }
        BookmarkElement CurrentBookmark { get; }
    }
}
