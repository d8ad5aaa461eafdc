/*
 * Event arguments carrying one Enabled flag, which is false unless it is set.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    public class EnableEventArgs : EventArgs
    {
        private bool myEnabled;

        public bool Enabled
        {
            get { return myEnabled; }
            set { myEnabled = value; }
        }
    }
}
