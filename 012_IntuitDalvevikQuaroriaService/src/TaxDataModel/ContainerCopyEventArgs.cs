using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to pass information regarding ContainerCopy changes.
	/// </summary>
	public class ContainerCopyEventArgs : EventArgs
	{
        /// <summary>
        /// Constructor - defines a ContainerCopyEventArgs
        /// </summary>
        /// <param name="copy"></param>
        public ContainerCopyEventArgs(ContainerCopy copy)
		{
			// This does not derive from TaxReturnProjectEventArgs, so handlers get no project
			// reference with the copy.
			Copy = copy;
		}
        /// <summary>
        /// Container Copy.
        /// </summary>
        public ContainerCopy Copy { get; set; }
	}
}
