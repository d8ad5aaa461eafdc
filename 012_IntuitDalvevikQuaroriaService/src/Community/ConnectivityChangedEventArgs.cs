/*
 * Event data carrying a single connectivity flag, set once by the constructor and exposed
 * read-only.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Community
{
	public class ConnectivityChangedEventArgs : EventArgs
	{
		public bool Connected { get { return connected; } }

		bool connected = true;
		public ConnectivityChangedEventArgs(bool connected)
		{
			this.connected = connected;
		}
	}
}
