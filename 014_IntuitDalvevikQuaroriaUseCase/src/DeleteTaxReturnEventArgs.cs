namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// Delete tax return event arguments.
    /// </summary>
    public class DeleteTaxReturnEventArgs : EventArgs
    {
        /// <summary>
        /// Defines if the return is to be deleted.
        /// </summary>
        private bool myFileDelete;

        /// <summary>
        /// Defines the file name associated with the return.
        /// </summary>
        private string myFileName = string.Empty;

        /// <summary>
        /// Defines the template id of the return.
        /// </summary>
        private string myTemplateId = string.Empty;

        /// <summary>
        /// Initializes a new instance of the DeleteTaxReturnEventArgs class.
        /// </summary>
        public DeleteTaxReturnEventArgs()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the DeleteTaxReturnEventArgs class.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="templateId">Tax returns template id.</param>
        /// <param name="fileDelete">File delete ordinal indicator.</param>
        public DeleteTaxReturnEventArgs(string fileName, string templateId, bool fileDelete)
        {
            // Values are stored unchecked, so null or empty file names and template ids pass
            // through as given.
            this.FileName = fileName;
            this.TemplateId = templateId;
            this.FileDelete = fileDelete;
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The file name.</value>
        public string FileName
        {
            get
            {
                return myFileName;
            }

            set
            {
                myFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the template id.
        /// </summary>
        /// <value>The template id.</value>
        public string TemplateId
        {
            get
            {
                return myTemplateId;
            }

            set
            {
                myTemplateId = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="Intuit.Dalvevik.Quaroria.UseCase.DeleteTaxReturnEventArgs"/> is 
        /// deleting the return.
        /// </summary>
        /// <value><c>true</c> if file delete; otherwise, <c>false</c>.</value>
        public bool FileDelete
        {
            // False unless the three-argument constructor or the setter supplies true. The
            // parameterless constructor also leaves both strings empty.
            get
            {
                return myFileDelete;
            }

            set
            {
                myFileDelete = value;
            }
        }
    }
}
