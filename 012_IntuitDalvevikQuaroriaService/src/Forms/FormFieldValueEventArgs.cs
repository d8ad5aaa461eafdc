using System;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// This is the event args class used by the FieldValueChanged event
    /// </summary>
    public class FormFieldValueEventArgs : EventArgs
    {
        /// <summary>
        /// Along with the value, these carry the edit, override and estimate flags the view needs
        /// to refresh the field.
        /// </summary>
        public string FormAddress { get; set; }
        public int FieldIndex { get; set; }
        public int ElementIndex { get; set; }
        public Object FieldValue { get; set; }
        public bool FieldCanBeEdited { get; set; }
        public bool FieldCanBeOverriden { get; set; }
        public bool FieldCanBeApproximated { get; set; }
    }
}
