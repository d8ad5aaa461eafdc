namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify where the users is currently 
	/// navigated withinto at a less global scope in the arena of the TaxReturnProject.
	/// </summary>
	public class ActiveGroupContext
	{
		#region Data Member Declarations
		/// <summary>
		/// The Active Group Copy Address for the Active Group Context.
		/// </summary>
		private string myActiveGroupCopyAddress;
		/// <summary>
		/// The Active Container Copy Address for the Active Group Context.
		/// </summary>
		private string myActiveContainerCopyAdress;
		/// <summary>
		/// The Active Form Line for the Active Group Context.
		/// </summary>
		private int myActiveFormLineAddress;
		/// <summary>
		/// The Active Element for the Active Group Context.
		/// </summary>
		private int myActiveElementAddress;
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the owning ActiveGroupCopyAddress.
		/// </summary>
		public string ActiveGroupCopyAddress
		{
			// Both address strings start null, not empty, unlike most string fields in this model.
			set
			{
				myActiveGroupCopyAddress = value;
			}
			get
			{
				return myActiveGroupCopyAddress;
			}
		}
		/// <summary>
		/// Gets/Sets the owning ActiveContainerCopyAddress.
		/// </summary>
		public string ActiveContainerCopyAddress
		{
			set
			{
				myActiveContainerCopyAdress = value;
			}
			get
			{
				return myActiveContainerCopyAdress;
			}
		}
		/// <summary>
		/// Gets/Sets the owning ActiveFormLineAddress.
		/// </summary>
		public int ActiveFormLineAddress
		{
			// Both int addresses start at 0 until set, and no range is checked.
			set
			{
				myActiveFormLineAddress = value;
			}
			get
			{
				return myActiveFormLineAddress;
			}
		}
		/// <summary>
		/// Gets/Sets the owning ActiveElementAddress.
		/// </summary>
		public int ActiveElementAddress
		{
			set
			{
				myActiveElementAddress = value;
			}
			get
			{
				return myActiveElementAddress;
			}
		}
		#endregion
	}
}
