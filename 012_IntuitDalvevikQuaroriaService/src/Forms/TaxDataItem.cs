using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Container object for holding information about a field and its resultant value on a form.  Used for displaying results in the Data Only List
    /// </summary>
    public class TaxDataItem
    {
        /// <summary>
        /// One row of the Data Only List. Display strings sit beside the container copy and address
        /// that locate the value.
        /// </summary>
        public string FormName { get; set; }

        public string FieldName { get; set; }

        public string ValueName { get; set; }

        public string StatusName { get; set; }

        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the name Form Name + "(" + Line Num + ")"
        /// </summary>
        /// <value>The name of the form field.</value>
        public string FormFieldName { get; set; }


        public int FieldIndex { get; set; }

        public int ElementIndex { get; set; }
        /// <summary>
        /// Raw attribute bits kept as an int. Their meaning is not decoded here.
        /// </summary>
        public int ValueAttribs { get; set; }
        public ContainerCopy TaxDataContainerCopy { get; set; }

        public string FormAddress { get; set; }

        public bool HasAssociatedInterview { get; set; }
    }
}
