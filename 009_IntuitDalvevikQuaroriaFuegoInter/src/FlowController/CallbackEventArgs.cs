/*
 * Event arguments that carry one string parameter on top of the standard EventArgs base.
 */
using System;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Services;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.FlowController
{
    #region CallbackEventArgs
    public class CallbackEventArgs : System.EventArgs
    {
        public string Parameter { get; set; }

    }
    #endregion
}
