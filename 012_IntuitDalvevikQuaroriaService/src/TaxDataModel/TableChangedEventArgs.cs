using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to pass information regarding table element 
	/// changes within the TaxReturnProject.
	/// </summary>
	public class TableChangedEventArgs : EventArgs
	{
		/// <summary>
		/// This identifies the changed row by copy address, table index and row index. No index is
		/// range-checked.
		/// </summary>
		public TableChangedEventArgs(string copyAddress, int tableIndex, int rowIndex, bool add)
		{
			CopyAddress = copyAddress;
			TableIndex = tableIndex;
			RowIndex = rowIndex;
			// The add flag is stored exactly as passed.
			AddRecord = add;
		}
		/// <summary>
		/// Gets/Sets the Copy Address.
		/// </summary>
		public string CopyAddress { get; set; }
		/// <summary>
		/// Gets/Sets the Table Index.
		/// </summary>
		public int TableIndex { get; set; }
		/// <summary>
		/// Gets/Sets the Table Row.
		/// </summary>
		public int RowIndex { get; set; }
		/// <summary>
		/// Gets/Sets the Add Flag.
		/// </summary>
		public bool AddRecord { get; set; }
	}
}
