using System;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Event args class used in all of the display events that come out of the form view.
    /// </summary>
    public class FormsDisplayEventArgs : EventArgs
    {
        /// <summary>
        /// Template and copy addresses name the form. Field and element index are relevant only
        /// when a field is targeted.
        /// </summary>
        public string FormTemplateAddress { get; set; }

        public string FormCopyAddress { get; set; }
        public int FieldIndex { get; set; }
        public int ElementIndex { get; set; }

        public string DynamicLinkFormTemplateAddress { get; set; }

        public string DisplayName { get; set; }
        public bool ShowAsPopup { get; set; }

        /// <summary>
        /// Null when the display event is not a QuickZoom jump.
        /// </summary>
        public QuickZoomAttributes QuickZoomObject { get; set; }

        public bool IsInError { get; set; }

        /// <summary>
        /// Gets or sets the form identifier.
        /// </summary>
        /// <value>form identifier</value>
        public string FormID { get; set; }
    }
}
