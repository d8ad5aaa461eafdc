/*
 * Plain data holders for an e-commerce data response and its address. The lower-camel-case
 * property names are kept as they stand.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    public class ECommerceGetDataResponse
    {
        public string platform { get; set; }
        public string product { get; set; }
        public string taxYear { get; set; }
        public string machineId { get; set; }
        /// <summary>
        /// freeStates is a single string, while selectedStates and efileStates are lists of
        /// strings.
        /// </summary>
        public string freeStates { get; set; }
        /// <summary>
        /// Reference and list properties are null until assigned, because nothing here creates
        /// them.
        /// </summary>
        public ECommerceAddress address { get; set; }
        public string sku { get; set; }
        public List< string> selectedStates { get; set; }

        public string targetSKU { get; set; }
        public List <string> efileStates { get; set; }
        public string taxReturnId { get; set; }
        public string fedFormsetId { get; set; }
    }

    public class ECommerceAddress
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string city { get; set; }
        public string stateOrProvince { get; set; }
        public string country { get; set; }
        public string postalCode { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
    }


	
}
