namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    /// <summary>
    /// This interface is used here by QUARORIA to make calls to
    /// private (private namespace) funtions in the TopicListFilter class.
    /// </summary>
    public interface ITopicListFilter
    {
        /// <summary>
        /// The result tells whether a section shows normally, shows as done or is left out.
        /// </summary>
        TopicListFilterResults ExecuteTopicListFunction(
            string function,
            string fsID,
            OutlineItemConfiguration conf);
    }    
}
