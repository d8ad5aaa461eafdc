/*
 * Groups a phone number and hours, both starting empty, with a list of phone purchase items and a
 * commerce context that is null until set.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
    public class PhoneInfo
    {
        public string PhoneNumber
        {
            get { return myPhoneNumber; }
            set { myPhoneNumber = value; }
        }

        public string Hours
        {
            get { return myHours; }
            set { myHours = value; }
        }
        /// <summary>
        /// Public field created empty, so items can be added without creating the list first.
        /// </summary>
        public List<PhonePurchaseItem> Items = new List<PhonePurchaseItem>();
        public CommerceContext CommerceContext { get; set; }

        string myPhoneNumber = string.Empty;
        private string myHours = string.Empty;
    }
}
