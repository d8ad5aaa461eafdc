namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Descriptor of a given field in the form.
    /// </summary>
    public class FieldDescriptor
    {
        /// <summary>
        /// Form address plus field and element index locate one field element. FieldName is for
        /// display only.
        /// </summary>
        public string FormAddress { get; set; }
        public int FieldIndex { get; set; }
        public int ElementIndex { get; set; }
        public string FieldName { get; set; }
    }
}
