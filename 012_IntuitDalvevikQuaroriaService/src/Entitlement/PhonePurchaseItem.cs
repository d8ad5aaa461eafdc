/*
 * Data for one purchase made by phone. The serial, confirmation and price strings start empty,
 * while the other properties keep their type defaults until set.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class PhonePurchaseItem
	{
		public PhonePurchaseItem()
		{

		}

		public string SerialNumber
		{
			get { return mySerialNumber; }
			set { mySerialNumber = value; }
		}


		public string ConfirmationNumber
		{
			get { return myConfirmationNumber; }
			set { myConfirmationNumber = value; }
		}

		public string Price
		{
			get { return myPrice; }
			set { myPrice = value; }
		}

		public string StateMCTCode { get; set; }

		public ProductType ProductType { get; set; }

        public string PhoneSessionId { get; set; }


		/// <summary>
		/// Defaults to false.
		/// </summary>
		public bool Validated { get; set; }

		string mySerialNumber = string.Empty;
		private string myPrice = string.Empty;
		private string myConfirmationNumber = string.Empty;

        public ICommerceItem CommerceItem { get; set; }
	}
}
