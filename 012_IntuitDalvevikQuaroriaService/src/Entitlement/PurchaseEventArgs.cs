/*
 * Event data for a purchase. CommerceItems is an auto-property, so it is null until a list is
 * assigned to it.
 */
using System;
using System.Collections.Generic;


namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class PurchaseEventArgs : EventArgs
	{
		public PurchaseEventArgs()
		{
			myCommerceItems = new List<ICommerceItem>();
		}

		public IList<ICommerceItem> CommerceItems { get; set; }

		IList<ICommerceItem> myCommerceItems;
	}
}
