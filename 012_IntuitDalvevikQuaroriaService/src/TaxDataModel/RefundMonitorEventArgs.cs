/*
 * Carries refund monitor data to event handlers. RefundMonitorEventArgs holds a list of
 * RefundMonitorEntry records, and each record describes one item through flags, ids and string
 * values. The args start with an empty list that callers fill or replace. Entries take all their
 * values through one constructor, and every property can still be changed afterwards.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
  public class RefundMonitorEventArgs : EventArgs
    {
      private IList<RefundMonitorEntry> myRefundMonitorList;
      /// <summary>
      /// Starts the list empty so handlers can enumerate or add to it without a null check, unless
      /// a caller later sets the property to null.
      /// </summary>
      public RefundMonitorEventArgs()
      {
          myRefundMonitorList = new List<RefundMonitorEntry>();
      }

      public IList<RefundMonitorEntry> RefundMonitorList
      {
          get { return myRefundMonitorList; }
          set { myRefundMonitorList = value; }
      }
    }

    public class RefundMonitorEntry
    {
        /// <summary>
        /// These field defaults only last until the constructor runs, because it assigns every
        /// property. A null argument replaces the empty-string default with null.
        /// </summary>
        private bool myIsFederal = false;
        private bool myIsResidentState = false;
        private bool myIsTaxDue = false;
        private bool myIsPartOfReturn = false;
        private bool myIsResetMonitor = false;
        private string myTemplateId = string.Empty;
        private string myCopyId = string.Empty;
        private string myDescription = string.Empty;
        private string myAmount = string.Empty;
        private string myPostalCode = string.Empty;
        private string myMctCode = string.Empty;
        private string myTaxSummary = string.Empty;

        /// <summary>
        /// The parameter order differs from the property order. The tax due, part of return and
        /// reset monitor flags come after the postal code, and the code and summary text come last,
        /// so positional calls must follow this signature exactly.
        /// </summary>
        public RefundMonitorEntry(bool userIsFederal, bool userIsResident, string userTemplateId, string userCopyId, string userDescription, 
            string userAmount, string userPostalCode, bool userIsTaxDue, bool userIsPartOfReturn, bool userIsResetMonitor, string userMctCode, string taxSummaryContent)
        {
            IsFederal = userIsFederal;
            IsResidentState = userIsResident;
            TemplateId = userTemplateId;
            CopyId = userCopyId;
            Description = userDescription;
            Amount = userAmount;
            PostalCode = userPostalCode;
            IsTaxDue = userIsTaxDue;
            IsPartOfReturn = userIsPartOfReturn;
            IsResetMonitor = userIsResetMonitor;
            MctCode = userMctCode;
            TaxSummary = taxSummaryContent;
        }
        public bool IsFederal
        {
            get { return myIsFederal; }
            set { myIsFederal = value; }
        }

        public bool IsResidentState
        {
            get { return myIsResidentState; }
            set { myIsResidentState = value; }
        }

        public string TemplateId
        {
            get { return myTemplateId; }
            set { myTemplateId = value; }
        }

        public string CopyId
        {
            get { return myCopyId; }
            set { myCopyId = value; }
        }

        public string Description
        {
            get { return myDescription; }
            set { myDescription = value; }
        }

        /// <summary>
        /// Amount is kept as text. Nothing here parses or checks it, so its format is whatever the
        /// caller passed.
        /// </summary>
        public string Amount
        {
            get { return myAmount; }
            set { myAmount = value; }
        }

        public bool IsTaxDue
        {
            get { return myIsTaxDue; }
            set { myIsTaxDue = value; }
        }

        public string PostalCode
        {
            get { return myPostalCode; }
            set { myPostalCode = value; }
        }

        public bool IsPartOfReturn
        {
            get { return myIsPartOfReturn; }
            set { myIsPartOfReturn = value;}
        }

        public bool IsResetMonitor
        {
            get { return myIsResetMonitor; }
            set { myIsResetMonitor = value; }
        }

        public string MctCode
        {
            get { return myMctCode; }
            set { myMctCode = value; }
        }

        public string TaxSummary
        {
            get { return myTaxSummary; }
            set { myTaxSummary = value; }
        }
    }
}
