using System;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    /// <summary>
    /// Event args class used to display the itemization flows
    /// </summary>
    public class ItemizationDisplayEventArgs : EventArgs
    {
        /// <summary>
        /// Form address, field index and element index together identify the item being itemized.
        /// </summary>
        public string FormAddress
        {
            get { return myFormAddress; }
            set { myFormAddress = value; }
        }

        public int FieldIndex
        {
            get { return myFieldIndex; }
            set { myFieldIndex = value; }
        }

        public int ElementIndex
        {
            get { return myElementIndex; }
            set { myElementIndex = value; }
        }

        /// <summary>
        /// Address to the form on which the itemization is being applied
        /// </summary>
        private string myFormAddress;

        /// <summary>
        /// Field index that the itemization is being applied against
        /// </summary>
        private int myFieldIndex;

        /// <summary>
        /// Element index that the itemization is being applied against
        /// </summary>
        private int myElementIndex;
    }
}
