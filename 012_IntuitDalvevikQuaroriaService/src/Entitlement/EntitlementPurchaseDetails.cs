/*
 * Plain data holders for the details of an entitlement purchase and the customer it belongs to.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    public class EntitlementPurchaseDetails
    {
        public EntitlementPurchaseDetails(){}

        public Boolean Entitled { get; set; }
        public String OrderNumber { get; set; }
        public String PricePaid { get; set; }
        public String Price { get; set; }
        /// <summary>
        /// The upgrade identifier is a 16-bit integer, while the order and price fields are
        /// strings.
        /// </summary>
        public Int16 UgradeID { get; set; }
        public String ProductCode { get; set; }
        public String SourceCode { get; set; }
        /// <summary>
        /// Null until assigned, because the parameterless constructor sets nothing.
        /// </summary>
        public CustomerInfoType CustomerInfo { get; set; }

    }
    public class CustomerInfoType
    {
        public String FirstName { get; set; }
        public String MiddleInitial { get; set; }
        public String LastName { get; set; }
        public String BusinessName { get; set; }
        public String Address1 { get; set; }
        public String Address2 { get; set; }
        public String Address3 { get; set; }
        public String City { get; set; }
        public String Zip { get; set; }
        public String Country { get; set; }
        public String DayPhone { get; set; }
        public String DayExt { get; set; }
        public String EvePhone { get; set; }
        public String Email { get; set; }
    }

}
