/*
 * Event data listing state identifiers as strings, starting with an empty list. It also carries a
 * flag, starting false, for downloads made while a tax container is open.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Delivery
{
	public class StateFulfillEventArgs : EventArgs
	{
		public StateFulfillEventArgs()
		{
			myStateList = new List<string>();
			StateDownloadDuringTaxContainerOpen = false;
		}


		public IList<string> StateList
		{
			get { return myStateList; }
			set { myStateList = value; }
		}

		public bool StateDownloadDuringTaxContainerOpen { get; set; }
		IList<string> myStateList;
	}
}
