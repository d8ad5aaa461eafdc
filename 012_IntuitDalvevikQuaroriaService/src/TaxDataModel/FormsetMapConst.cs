/*
 * File name and XML tag names for the formset info map, with a formsetinfolist root and
 * formsetinfo row elements.
 */
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    public static class FormsetMapConst
    {
        public const string FileName = @"FormsetInfoMap.xml";
        public const string RootTag = @"formsetinfolist";
        public const string RowRootTag = @"formsetinfo";
        public const string MctTag = @"mct";
        /// <summary>
        /// The postal code comes from the abbreviation tag.
        /// </summary>
        public const string PostalCodeTag = @"abbreviation";
        public const string NameTag = @"displayName";
        public const string TopicTag = @"topicName";
        /// <summary>
        /// Formset ids come from the tpsFormsetId tag.
        /// </summary>
        public const string FormsetTag = @"tpsFormsetId";
        public const string AutoCreateTag = @"autocreate";
        public const string ShowInMonitorTag = @"showInMonitor";
        public const string CanDownloadTag = @"candownload";
        /// <summary>
        /// These two names lack the Tag suffix but still hold tag names.
        /// </summary>
        public const string HasIncomeTax = @"hasIncomeTax";
        public const string HasDependency = @"hasDependency";
    }
}
