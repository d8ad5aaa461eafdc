/*
 * Plain data holders used around filing: WrapperContext describes a file to wrap, with its names,
 * engine and machine details and a validation flag; StateInfo describes one state formset's
 * extension, postal, code and residency details; StateEstimatedPaymentInfo pairs a formset with a
 * display name. None of them contains logic, so unset strings are null, flags false and
 * ApplicationId 0.
 */
using System;
using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
using Intuit.Dalvevik.Quaroria.Service.Entitlement;

namespace Intuit.Dalvevik.Quaroria.Service.Filing
{
    public class WrapperContext
    {
        public string NewName
        {
            get;
            set;
        }

        public string CompressedName
        {
            get;
            set;
        }

        public bool ForValidation
        {
            get;
            set;
        }

        public int ApplicationId
        {
            get;
            set;
        }

        public string EngineId
        {
            get;
            set;
        }

        public string EngineVersion
        {
            get;
            set;
        }

        public string MachineID
        {
            get;
            set;
        }
    }

    public class StateInfo
    {
        public string FormsetId
        {
            get;
            set;
        }

        public bool Extension
        {
            get;
            set;
        }

        public string PostalCode
        {
            get;
            set;
        }

        public string MctCode
        {
            get;
            set;
        }

        /// <summary>
        /// ResidentStatus and FileReq hold their enum types' default values until set.
        /// </summary>
        public StateResidency ResidentStatus
        {
            get;
            set;
        }

        public StateFileRequirement FileReq
        {
            get;
            set;
        }
    }

    public class StateEstimatedPaymentInfo
    {
        public string FormsetId
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }
    }
}
