using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a collection class to be used to contain instances of the 
	/// Intuit.Dalvevik.Quaroria.Service's TaxPayer class. 
	/// </summary>
	public class TaxPayerInfo
	{
        #region Constructor and Destructor
        public TaxPayerInfo() { }
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// The list of taxpayers in the return.
		/// </summary>
		private IList<TaxPayer> myPayer = new List<TaxPayer>();
		/// <summary>
		/// The item for the payee currently being shown.
		/// </summary>
		private GroupCopy myPayee = new GroupCopy();
		#endregion

		#region Properties
		/// <summary>
		/// Gets the list of taxpayers in the return.
		/// </summary>
		public IList<TaxPayer> Payer
		{
			// The getter hands out the live list, so edits through it change this object. The
			// setter replaces the list.
			get { return myPayer; }
			set { myPayer = value; }
		}
		/// <summary>
		/// Gets the item for the payee currently being shown.
		/// </summary>
		public GroupCopy Payee
		{
			// This starts as an empty GroupCopy and is not null unless a caller assigns null.
			get { return myPayee; }
			set { myPayee = value; }
		}
		#endregion
	}
}
