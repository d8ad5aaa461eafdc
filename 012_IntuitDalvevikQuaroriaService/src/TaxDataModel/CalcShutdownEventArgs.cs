using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to pass information regarding the TDM Calc
	/// Exception for the CalcEngineShutdown handling.
	/// </summary>
	public class CalcShutdownEventArgs : EventArgs
	{
        /// <summary>
        /// The calc shutdown exception.
        /// </summary>
        public CalcShutdownException Exception { get; set; }
    }
}
