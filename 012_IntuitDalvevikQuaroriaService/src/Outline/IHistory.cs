namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    /// <summary>
    /// <para>This interface is used here by QUARORIA to make calls</para>  
    /// <para>into the History class.</para>
    /// </summary>
    public interface IHistory
    {
        void Add(HistoryItem item);

        /// <summary>
        /// The extra flag chooses whether persistence is checked when the item is added.
        /// </summary>
        void Add(HistoryItem item, bool checkPersistence);

        HistoryItem CurrentHistory { get; }

        bool IsPreviousAvailable { get; }

        HistoryItem SetPreviousToCurrent();

        /// <summary>
        /// Returns a bool, so callers can tell whether anything was removed for that location.
        /// </summary>
        bool EatHistory(EZStepLocation location);

        int NumberOfDisplayedSteps { get; set; }
    }
}
