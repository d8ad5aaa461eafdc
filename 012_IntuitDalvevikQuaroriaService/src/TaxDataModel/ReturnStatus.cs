namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify the return status for the current TaxReturnProject.
	/// </summary>
	public class ReturnStatus
	{
		#region Properties
		/// <summary>
		/// Gets/Sets the owning GroupTemplate.
		/// </summary>
		public GroupTemplate Template { get; set; }
		/// <summary>
		/// Gets/Sets the EFiled flag.
		/// </summary>
		public bool EFiled { get; set; }
		/// <summary>
		/// Gets/Sets the EFiledPaid flag.
		/// </summary>
		public bool EFiledPaid { get; set; }
		/// <summary>
		/// Gets/Sets the Extension flag.
		/// </summary>
		public bool IsExtension { get; set; }
		/// <summary>
		/// Gets/Sets the IsPaidIncluded flag.
		/// </summary>
		public bool IsPaidIncluded { get; set; }
		#endregion
	}
}
