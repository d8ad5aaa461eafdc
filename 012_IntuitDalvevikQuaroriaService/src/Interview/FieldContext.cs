using Intuit.Dalvevik.Quaroria.Service.Forms;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// This is a field class that passes additional information about a selected control in a
    /// screen inside the Estimated Federal Interview and Interview UI.
    /// </summary>
    public class FieldContext
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public FieldContext()
        {
            // Form and field ids start empty rather than null, so readers can compare them without
            // a null check.
            IsTiedToField = false;
            // FieldInfo always holds a descriptor after construction, even when the context is not
            // tied to a field.
            FieldInfo = new FieldDescriptor();
            FormId = "";
            FieldId = "";
        }

        /// <summary>
        /// Get/Set whether the field can be edited
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// Get/Set whether the field can be overriden
        /// </summary>
        public bool CanOverride { get; set; }

        /// <summary>
        /// Get/Set whether the field can be itemized
        /// </summary>
        public bool CanItemize { get; set; }

        /// <summary>
        /// Get/Set whether the field can be estimated
        /// </summary>
        public bool CanEstimate { get; set; }

        /// <summary>
        /// Get/Set whether the field is being estimated
        /// </summary>
        public bool IsApproximated { get; set; }

        /// <summary>
        /// Get/Set whether the field has error(s)
        /// </summary>
        public bool IsInError { get; set; }

        /// <summary>
        /// Get/Set whether the field has been overriden
        /// </summary>
        public bool IsOverriden { get; set; }

        /// <summary>
        /// Get/Set whether the field is an itemized field
        /// </summary>
        public bool IsItemized { get; set; }

        /// <summary>
        /// Get/Set whether the field is a computed field
        /// </summary>
        public bool IsComputed { get; set; }

        /// <summary>
        /// Get/Set whether the field is a converted field
        /// </summary>
        public bool IsConverted { get; set; }

        /// <summary>
        /// Get/Set whether the field is an imported field
        /// </summary>
        public bool IsImported { get; set; }

        /// <summary>
        /// Get/Set whether the field is tied to a formset field
        /// </summary>
        public bool IsTiedToField { get; set; }

        /// <summary>
        /// Get/Set the field information
        /// </summary>
        public FieldDescriptor FieldInfo { get; set; }

        /// <summary>
        /// Get/Set the form identifier
        /// </summary>
        public string FormId { get; set; }

        /// <summary>
        /// Get/Set the field identifier
        /// </summary>
        public string FieldId { get; set; }

        /// <summary>
        /// Get/Set whether the field is pii
        /// </summary>
        public bool IsPII { get; set; }
    }
}
