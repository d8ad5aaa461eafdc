/*
 * Event data holding a list of KeyValueMap entries, created empty and replaceable through
 * StateMapList.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Entitlement
{
	public class EntitlementEventArgs : EventArgs
	{
		public EntitlementEventArgs()
		{
			myStateMapList = new List<KeyValueMap>();
		}
		public IList<KeyValueMap> StateMapList 
		{
			get { return myStateMapList; }
			set { myStateMapList = value; }
		}

		IList<KeyValueMap> myStateMapList;
	}
}
