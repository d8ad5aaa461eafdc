using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This is the base for project-level events, and GroupCopyEventArgs adds the copy. The project
	/// is stored as passed.
	/// </summary>
	public class TaxReturnProjectEventArgs : EventArgs
	{        
        /// <summary>
        /// Constructor - defines a TaxReturnProjectEventArgs
        /// </summary>
        /// <param name="taxReturn"></param>
        public TaxReturnProjectEventArgs(TaxReturnProject taxReturn)
		{
			TaxReturn = taxReturn;
		}
		/// <summary>
		/// Tax Return Project.
		/// </summary>
		public TaxReturnProject TaxReturn { get; set; }
	}
}
