using System.Collections.Generic;

using Intuit.Dalvevik.Quaroria.Service.Editing;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Generated context object to power a single field/element.  This is used by the form view screen to
    /// pass the relevant information about a given field to the user control that is actually being displayed.
    /// </summary>
    public class FormsDisplayFieldContext
    {
        /// <summary>
        /// Set get editing descriptor
        /// </summary>
        public EditingDescriptor EditingDescriptor
        {
            // Describes how the field is edited. May be null if the view has not assigned it.
            get;
            set;
        }

        /// <summary>
        /// Set get form template address
        /// </summary>
        public string FormTemplateAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Set get form copy address
        /// </summary>
        public string FormCopyAddress
        {
            get;
            set;
        }

        /// <summary>
        /// FieldId and BoxSetId are string identifiers, separate from the numeric indexes below.
        /// </summary>
        public string FieldId { get; set; }

        public string BoxSetId { get; set; }

        public int FieldIndex { get; set; }
        public int ElementIndex { get; set; }

        public string DisplayName { get; set; }

        public string DynamicLinkFormTemplateAddress { get; set; }
        public bool ShowAsPopup { get; set; }
        public bool CanEdit { get; set; }
        public bool CanOverride { get; set; }
        /// <summary>
        /// These permission flags are set one by one. Nothing here makes them consistent with each
        /// other.
        /// </summary>
        public bool CanItemize { get; set; }

        public bool CanEstimate { get; set; }

        /// <summary>
        /// Marks the field as holding personal data, so the view can treat its display specially.
        /// </summary>
        public bool IsPII { get; set; }

        /// <summary>
        /// Display args for the QuickZoom jump from this field. Null when there is none.
        /// </summary>
        public FormsDisplayEventArgs QuickZoomLink { get; set; }

        /// <summary>
        /// Get set pick list data
        /// </summary>
        public IList<KeyValuePair<string, string>> PickListData
        {
            get { return myPickListData; }
            set { myPickListData = value; }
        }

        /// <summary>
        /// Key/Values of the data that is being placed in the PickList on the screen
        /// </summary>
        private IList<KeyValuePair<string, string>> myPickListData = new List<KeyValuePair<string, string>>();
    }
}
