/*
 * Holds the data for one commerce request: who the buyer is, what product and edition they run,
 * which items are being bought and what kind of transaction is being asked for. Every string field
 * starts as an empty string rather than null, the item list starts as an empty list, and the two
 * addresses start as null until a caller assigns them. Each new instance gets its own transaction
 * identifier and a fixed platform value, and neither can be changed afterwards. Everything else is
 * read and written freely through plain properties with no checks.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    public class CommerceContext
    {
        /// <summary>
        /// Identify the address type
        /// </summary>
        public class Address
        {
            public string FirstName
            {
                get { return firstName; }
                set { firstName = value; }
            }

            public string LastName
            {
                get { return lastName; }
                set { lastName = value; }
            }

            public string BusinessName
            {
                get { return businessName; }
                set { businessName = value; }
            }

            public string AddressLine1
            {
                get { return addressLine1; }
                set { addressLine1 = value; }
            }

            public string AddressLine2
            {
                get { return addressLine2; }
                set { addressLine2 = value; }
            }

            public string City
            {
                get { return city; }
                set { city = value; }
            }

            public string StateOrProvince
            {
                get { return stateOrProvince; }
                set { stateOrProvince = value; }
            }

            public string Country
            {
                get { return country; }
                set { country = value; }
            }

            public string PostalCode
            {
                get { return postalCode; }
                set { postalCode = value; }
            }

            public string Telephone
            {
                get { return telephone; }
                set { telephone = value; }
            }

            public string EMailAddress
            {
                get { return eMailAddress; }
                set { eMailAddress = value; }
            }

            /// <summary>
            /// Every address field starts as an empty string, but the setters store whatever they
            /// are given, including null, so readers cannot rely on the empty-string default once a
            /// caller has written a field.
            /// </summary>
            private string firstName = String.Empty;
            private string lastName = String.Empty;
            private string businessName = String.Empty;
            private string addressLine1 = String.Empty;
            private string addressLine2 = String.Empty;
            private string city = String.Empty;
            private string stateOrProvince = String.Empty;
            private string country = String.Empty;
            private string postalCode = String.Empty;
            private string telephone = String.Empty;
            private string eMailAddress = String.Empty;
        }

        /// <summary>
        /// Fixed when the object is built, so reading it repeatedly returns the same value and each
        /// new context gets a fresh one; there is no setter.
        /// </summary>
        public string TransactionId
        {
            get { return myUTID; }
        }

        /// <summary>
        /// Always the value set in the field initializer; no setter exists.
        /// </summary>
        public string Platform
        {
            get { return myPlatform; }
        }

        public string EngineVersion
        {
            get { return myEngineVersion; }
            set { myEngineVersion = value; }
        }

        public string Product
        {
            get { return myProduct; }
            set { myProduct = value; }
        }

        public string Guid
        {
            get { return myGuid; }
            set { myGuid = value; }
        }

        public string PrimaryFormsetId
        {
            get { return myPrimaryFSID; }
            set { myPrimaryFSID = value; }
        }

        public string PrimaryId
        {
            get { return myPrimaryID; }
            set { myPrimaryID = value; }
        }

        public string SecondaryId
        {
            get { return mySecondaryID; }
            set { mySecondaryID = value; }
        }

        public string PriorityCode
        {
            get { return myPriorityCode; }
            set { myPriorityCode = value; }
        }

        /// <summary>
        /// Stored and returned as one string; nothing here splits, parses or checks it.
        /// </summary>
        public string FreeState
        {
            get { return myFreeStates; }
            set { myFreeStates = value; }
        }

        public string Campaign
        {
            get { return myCampaign; }
            set { myCampaign = value; }
        }

        /// <summary>
        /// Null until assigned, unlike the string properties, so readers must check before touching
        /// its members.
        /// </summary>
        public Address PrimaryAddress
        {
            get { return myPrimaryAddress; }
            set { myPrimaryAddress = value; }
        }

        /// <summary>
        /// Also null until assigned, and independent of PrimaryAddress; setting one does not fill
        /// the other.
        /// </summary>
        public Address ShippingAddress
        {
            get { return myShippingAddress; }
            set { myShippingAddress = value; }
        }

        public string Channel
        {
            get { return myChannel; }
            set { myChannel = value; }
        }
        
        /// <summary>
        /// False until set.
        /// </summary>
        public bool Registered
        {
            get { return myRegistered; }
            set { myRegistered = value; }
        }

        public string SKU
        {
            get { return mySku; }
            set { mySku = value; }
        }

        /// <summary>
        /// Left at the default value of TransactionType until assigned, and RequestSubType likewise
        /// stays at its type's default.
        /// </summary>
        public TransactionType Request
        {
            get { return myRequest; }
            set { myRequest = value; }
        }

        public TransactionSubType RequestSubType
        {
            get { return myRequestSubType; }
            set { myRequestSubType = value; }
        }

        /// <summary>
        /// Starts as an empty list that callers can add to in place; the setter replaces the list
        /// object itself and accepts null.
        /// </summary>
        public IList<ICommerceItem> Items
        {
            get { return myItems; }
            set { myItems = value; }
        }

        public string Return
        {
            get { return myReturn; }
            set { myReturn = value; }
        }

        public string TaxYear
        {
            get { return myTaxYear; }
            set { myTaxYear = value; }
        }

        /// <summary>
        /// A new GUID string is made during construction; readonly keeps it fixed for the object's
        /// life.
        /// </summary>
        private readonly string myUTID = System.Guid.NewGuid().ToString();
        private readonly string myPlatform = "win";
        private string myEngineVersion = String.Empty;
        private string myChannel = string.Empty;		// ttdctop, ttdctours, ...
        private string mySku = String.Empty;
        private string myProduct = String.Empty;
        private string myGuid = String.Empty;
        private string myPrimaryFSID = String.Empty;
        private string myPrimaryID = String.Empty;
        private string mySecondaryID = String.Empty;
        private string myPriorityCode = String.Empty;
        private string myFreeStates = String.Empty;
        private string myCampaign = String.Empty;
        private bool myRegistered;
        /// <summary>
        /// Not initialised, so both addresses are null until a caller sets them.
        /// </summary>
        private Address myShippingAddress;
        private Address myPrimaryAddress;
        private TransactionType myRequest;
        private TransactionSubType myRequestSubType;
        /// <summary>
        /// Shared by reference through Items, so changes made by any holder of the list show up
        /// here.
        /// </summary>
        private IList<ICommerceItem> myItems = new List<ICommerceItem>();
        private string myReturn = String.Empty;
        private string myTaxYear = String.Empty;
    }
}
