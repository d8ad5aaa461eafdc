namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Contains XML constants for Tax Summary.
    /// </summary>
    public static class TaxSummaryConst
    {
        /// <summary>
        /// The name of the file that defines Tax Summary by Formset.
        /// </summary>
        public const string FileName = "TaxSummaryMap.xml";

        /// <summary>
        /// Tag describing the xml root
        /// </summary>
        public const string RootTag = "formsetlist";

        /// <summary>
        /// Tag describing the xml secondary root
        /// </summary>
        public const string SubRootTag = "formset";

        /// <summary>
        /// Tag describing the formset type (federal or state)
        /// </summary>
        public const string SubRootTagType = "type";


        /// <summary>
        /// Tag describing each tax summary data row.
        /// </summary>
        public const string RowRootTag = "summaryfields";

        /// <summary>
        /// Tag describing whether a tax summary data row is an income item.
        /// </summary>
        public const string IsIncomeSummary = "isincomesummary";

        /// <summary>
        /// Tag describing whether a tax summary data row is a sub item.
        /// </summary>
        public const string IsSubItem = "issubitem";

        /// <summary>
        /// Tag describing whether a tax summary data row is a topic item.
        /// </summary>
        public const string IsTopicItem = "istopicitem";

        /// <summary>
        /// Tag describing the tax summary item display name.
        /// </summary>
        public const string DisplayName = "displayname";

        /// <summary>
        /// Tag describing the tax summary item display message.
        /// </summary>
        public const string DisplayMessage = "displaymessage";

        /// <summary>
        /// Tag describing the tax summary item field attribute.
        /// </summary>
        public const string FieldAttribute = "fieldattribute";
    }
}
