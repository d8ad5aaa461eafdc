namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;

    /// <summary>
    /// New tax return event arguments.
    /// </summary>
    public class NewTaxReturnEventArgs : EventArgs
    {
        /// <summary>
        /// Defines the mode; normal or amend
        /// </summary>
        private TaxReturnMode myMode;

        /// <summary>
        /// Defines the name of the transfer file.
        /// </summary>
        private string myTransferFilename;

        /// <summary>
        /// Defines the tax return template.
        /// </summary>
        private string myTaxReturnTemplate = string.Empty;

        /// <summary>
        /// Initializes a new instance of the NewTaxReturnEventArgs class.
        /// </summary>
        public NewTaxReturnEventArgs()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the NewTaxReturnEventArgs class.
        /// </summary>
        /// <param name="taxReturnTemplate">Tax return template.</param>
        public NewTaxReturnEventArgs(string taxReturnTemplate)
        {
            // Stored as given, so a null argument replaces the empty-string default with null.
            // Mode stays Normal, the enum's zero value.
            this.TaxReturnTemplate = taxReturnTemplate;
        }

        /// <summary>
        /// Initializes a new instance of the NewTaxReturnEventArgs class.
        /// </summary>
        /// <param name="taxReturnTemplate">Tax return template.</param>
        /// <param name="mode">Type of new return, amend or normal</param>
        public NewTaxReturnEventArgs(string taxReturnTemplate, TaxReturnMode mode)
        {
            this.TaxReturnTemplate = taxReturnTemplate;
            this.myMode = mode;
        }

        /// <summary>
        /// Initializes a new instance of the NewTaxReturnEventArgs class.
        /// </summary>
        /// <param name="mode">Type of new return, amend or normal</param>
        public NewTaxReturnEventArgs(TaxReturnMode mode)
        {
            // TaxReturnTemplate keeps its empty-string default here.
            this.myMode = mode;
        }

        /// <summary>
        /// Gets or sets the tax return template.
        /// </summary>
        /// <value>The tax return template.</value>
        public string TaxReturnTemplate
        {
            get
            {
                return myTaxReturnTemplate;
            }

            set
            {
                myTaxReturnTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the return mode; normal or amend
        /// </summary>
        public TaxReturnMode Mode
        {
            get
            {
                // Normal unless a constructor or the setter supplies another value, because Normal
                // is the first TaxReturnMode member.
                return myMode;
            }

            set
            {
                myMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the Transfer filename
        /// </summary>
        public string TransferFilename
        {
            get
            {
                // Unlike TaxReturnTemplate this starts as null. No constructor sets it, so it is
                // only non-null after an explicit assignment.
                return myTransferFilename;
            }

            set
            {
                myTransferFilename = value;
            }
        }
    }
}
