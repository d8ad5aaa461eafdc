using System;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Constants used to avoid possible misspellings when specifying Attributes.
    /// </summary>
    public class TaxHistoryConst
    {
        /// <summary>
        /// Constant specifying the attribute 'Year'
        /// </summary>
        public const string kAttribYear = "Year";

        /// <summary>
        /// Constant specifying the attribute 'Name'
        /// </summary>
        public const string kAttribName = "Name";

        /// <summary>
        /// Constant specifying the attribute 'Label'
        /// </summary>
        public const string kAttribLabel = "Label";

        /// <summary>
        /// Constant specifying the attribute 'ValueFrom'
        /// </summary>
        public const string kAttribValueFrom = "ValueFrom";

        /// <summary>
        /// Constant specifying the attribute 'Type'. Used by the tooltip processing
        /// </summary>
        public const string kAttribToolTipType = "Type";

        /// <summary>
        /// Constant specifying the attribute 'Calculated'
        /// </summary>
        public const string kAttribCalculated = "Calculated";
    }
}
