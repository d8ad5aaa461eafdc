using System.IO;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
   public class PDFAttachmentEntry
   {
      public string AttachmentDescription
      {
         get
         {
            // Null and empty both read back as "New Attachment", so the getter never returns an
            // empty description.
            return string.IsNullOrEmpty(this._AttachmentDescription) ? "New Attachment" : this._AttachmentDescription;
         }

         set
         {
            this._AttachmentDescription = value;
         }
      }

      /// <summary>
      /// File name for display
      /// </summary>
      public string AttachmentFileName
      {
         get
         {
            // Always taken from AttachmentSystemPath; whatever the setter stored is never read
            // back.
            return string.IsNullOrEmpty(this.AttachmentSystemPath) ? string.Empty : Path.GetFileName(this.AttachmentSystemPath);
         }

         set
         {
            this._AttachmentFileName = value;
         }
      }

      public string AttachmentSystemPath
      {
         get;
         set;
      }

      // The following properties are needed to populate the PDF Attachment Grid. In the Add State Return panel we don't have formset id or attachment description
      public string FormsetName
      {
         get;
         set;
      }

      public string FormsetId
      {
         get;
         set;
      }

      private string _AttachmentDescription = string.Empty;

      /// <summary>
      /// Internal File name without extension
      /// </summary>
      private string _AttachmentFileName = string.Empty;
   }
}
