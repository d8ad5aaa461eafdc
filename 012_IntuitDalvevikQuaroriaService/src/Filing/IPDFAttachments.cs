using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    /// <summary>
    /// provides the list of PDFattachments to be added to efiling records 
    /// </summary>
    public interface IPDFAttachments
    {
        /// <summary>
        /// HasAttachment reports whether any PDF attachment is present.
        /// </summary>
        List<PDFAttachmentEntry> GetPDFAttachments();
        bool HasAttachment();
    }
}
