/*
 * Declares how callers reach the step flow, history, topic filter and status objects through
 * settable properties. It runs named functions, each given a function name and three string
 * parameters. It also loads and stores history and status as plain strings.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    /// <summary>
    /// <para>This interface is used here by QUARORIA to make calls to</para>
    /// <para>into the public EasyStep class.</para>
    /// </summary>
    public interface IEasyStepInterop
    {
        IEasyStepFlow EasyStepFlow { get; set; }
        IHistory History { get; set; }
        ITopicListFilter TopicListFilter { get; set; }
        IEasyStepStatus EasyStepStatus { get; set; }

        /// <summary>
        /// Returns nothing, unlike ExecuteAction and ExecuteMap, which return an int.
        /// </summary>
        void LoadTableData(string map, string function, string param1, string param2, string param3);
        int ExecuteAction(string function, string param1, string param2, string param3);
        int ExecuteMap(string function, string param1, string param2, string param3);
        void ExecuteMapEntryPoint(string function, string param1, string param2, string param3);
        void InitDialog(string function, string param1, string param2, string param3);
        /// <summary>
        /// LoadHistory and StoreHistory pass the history as a single string in each direction.
        /// </summary>
        string LoadHistory();
        void StoreHistory(string history);
        /// <summary>
        /// The same string round trip as the history pair, used for the status text.
        /// </summary>
        string LoadEZStatus();
        void StoreEZStatus(string status);
        void MarkItemAsDone(EZStepLocation location);
        void AutoSave(bool disable);
        /// <summary>
        /// Same argument shape and result type as ITopicListFilter.ExecuteTopicListFunction.
        /// </summary>
        TopicListFilterResults ExecuteTopicListFilterFunction(string function, string fsID, OutlineItemConfiguration item);

        /// <summary>
        /// Read-only, so callers can read this value but cannot set it.
        /// </summary>
        int TargetUpgradeProduct { get; }
    }
}
