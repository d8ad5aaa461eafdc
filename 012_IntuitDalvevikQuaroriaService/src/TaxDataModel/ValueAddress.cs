namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// This class defines the "address" of a field along with some added "state" about the address.
    /// (e.g. CopyAddress + ElementIndex + FieldIndex + IsInError)
    /// </summary>
	public class ValueAddress
	{
		/// <summary>
		/// These start as null, 0, 0 and false. Nothing here checks that the indexes are
		/// non-negative.
		/// </summary>
		public string CopyAddress { get; set; }
		public int FieldIndex { get; set; }
		public int ElementIndex { get; set; }
		public bool IsInError { get; set; }
	}
}
