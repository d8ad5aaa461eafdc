/*
 * Describes where a return stands with a filing agency and carries related results.
 * AgencyFilingStatus combines bit flags for printed and electronic outcomes with whether e-filing
 * is supported and whether the return is in extension mode, and can hold a nested status for each
 * GroupCopy. The event arguments pass a project identifier, the flags and a PDF attachment choice
 * to handlers. The remaining classes are plain result holders for error checks, volume and status
 * checks, and transmission.
 */
using System;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    /// <summary>
    /// UI Defined status for a state filing.
    /// </summary>
    public class AgencyFilingStatus
    {
        /// <summary>
        /// Each member is a separate bit, so several outcomes can be held at once; Printed |
        /// ElectronicAccepted is 0x9.
        /// </summary>
        [Flags]
        public enum AgencyFilingTypes
        {
            None = 0,
            Printed = 0x1,
            ElectronicTransmitted = 0x2,
            ElectronicRejected = 0x4,
            ElectronicAccepted = 0x8,
            /// <summary>
            /// Union of the three electronic bits, 0xE; (Filings &amp; Electronic) != None asks
            /// whether any electronic outcome is recorded, while Filings == Electronic would need
            /// all three bits set and nothing else.
            /// </summary>
            Electronic = ElectronicTransmitted | ElectronicRejected | ElectronicAccepted,
        };

        public bool CanElectronically
        {
            get { return myEfSupported; }
            set { myEfSupported = value; }
        }

        public bool ExtensionMode
        {
            get { return myExtensionMode; }
            set { myExtensionMode = value; }
        }

        public AgencyFilingTypes Filings
        {
            get { return myFilings; }
            set { myFilings = value; }
        }

        /// <summary>
        /// Starts empty and is keyed by GroupCopy; each value is itself an AgencyFilingStatus, so
        /// statuses can nest, and the setter replaces the whole dictionary.
        /// </summary>
        private IDictionary<GroupCopy, AgencyFilingStatus> myGroupCopyStatus = new Dictionary<GroupCopy, AgencyFilingStatus>();
        public IDictionary<GroupCopy, AgencyFilingStatus> GroupCopyStatus
        {
            get { return myGroupCopyStatus; }
            set { myGroupCopyStatus = value; }
        }

        private bool myEfSupported;
        private bool myExtensionMode;
        /// <summary>
        /// Defaults to None, meaning no filing is recorded.
        /// </summary>
        private AgencyFilingTypes myFilings; 
    }

    public class AgencyFilingStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Stores all three arguments unchanged; the properties stay settable afterwards.
        /// </summary>
        public AgencyFilingStatusEventArgs(string projectId, AgencyFilingStatus.AgencyFilingTypes filings, PDFAttachmentChoice pdfAttachment) : base()
        {
            this.TaxReturnProjectId = projectId;
            this.Filings = filings;
            this.PDFAttachment = pdfAttachment;
        }

        public AgencyFilingStatus.AgencyFilingTypes Filings
        {
            get;
            set;
        }

        public string TaxReturnProjectId
        {
            get;
            set;
        }

        public PDFAttachmentChoice PDFAttachment
        {
            get;
            set;
        }
    }

    public class FormsetErrors
    {
        /// <summary>
        /// A new instance reports no errors, final forms and not potentially filed until a caller
        /// says otherwise.
        /// </summary>
        public FormsetErrors()
        {
            this.HasErrors = false;
            this.FormsAreFinal = true;
            this.IsPotentiallyFiled = false;
        }

        public string ComplianceId
        {
            get;
            set;
        }

        public string FormsetId
        {
            get;
            set;
        }

        public bool FormsAreFinal
        {
            get;
            set;
        }

        public bool HasErrors
        {
            get;
            set;
        }

        public bool IsPotentiallyFiled
        {
            get;
            set;
        }
    }

    public class FormSetIdentification
    {
        public string FormSetId
        {
            get;
            set;
        }

        public string ComplianceId
        {
            get;
            set;
        }
    }

    public class VolumeCheckResponse
    {
        public bool OkToCheckStatus
        {
            get;
            set;
        }

        public bool HasError
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }
    }

    public class StatusCheckResponse
    {
        public bool DisplayMessageToUser
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }
    }

    public class TransmitResponse
    {
        public bool TransmitOk
        {
            get;
            set;
        }

        public bool HasError
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }

        public int ErrorCode
        {
            get;
            set;
        }
    }
}
