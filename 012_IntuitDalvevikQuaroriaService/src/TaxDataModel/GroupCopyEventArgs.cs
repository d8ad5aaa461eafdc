namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	public class GroupCopyEventArgs : TaxReturnProjectEventArgs
	{
        /// <summary>
        /// Constructor - defines a GroupCopyEventArgs
        /// </summary>
        /// <param name="taxReturn"></param>
        /// <param name="copy"></param>
        public GroupCopyEventArgs(TaxReturnProject taxReturn, GroupCopy copy) : base(taxReturn)
		{
			// The base constructor stores the project first. The copy is stored as passed, with no
			// null check.
			Copy = copy;
		}
		/// <summary>
		/// Group Copy.
		/// </summary>
		public GroupCopy Copy { get; set; }
	}
}
