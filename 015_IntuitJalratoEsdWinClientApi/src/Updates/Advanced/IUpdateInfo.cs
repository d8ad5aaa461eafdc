using System.Linq;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    /// Provides information about module update.
    /// </summary>
    public interface IUpdateInfo
    {
        /// <summary>
        /// Gets update type.
        /// </summary>
        UpdateType UpdateType { get; }

        /// <summary>
        /// Gets update importance.
        /// </summary>
        UpdateImportance Importance { get; }

        /// <summary>
        /// Gets type of optional update selection.
        /// </summary>
        OptionalUpdateSelectionType OptionalUpdateSelectionType { get; }

        /// <summary>
        /// Hides update from update manager UI.
        /// </summary>
        void Hide();
    }
}
