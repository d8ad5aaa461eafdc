/*
 * Locates one field element by form copy address, field index and element index.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public class QuickZoomAttributes
    {
        public string FormCopyAddress { get; set; }
        public int FieldIndex { get; set; }
        public int ElementIndex { get; set; }
    }
}
