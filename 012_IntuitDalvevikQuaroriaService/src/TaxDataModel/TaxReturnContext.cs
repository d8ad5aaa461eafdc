namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify where the users is currently 
	/// navigated in the TaxReturnProject, among other data.
	/// </summary>
	public class TaxReturnContext
	{
		#region Properties
		/// <summary>
		/// Gets/Sets the owning GroupTemplate.
		/// </summary>
		public GroupTemplate ActiveGroupTemplate { get; set; }
		/// <summary>
		/// Gets/Sets the owning App GroupTemplate.
		/// </summary>
		public GroupTemplate AppGroupTemplate { get; set; }
		/// <summary>
		/// Gets/Sets the owning ContainerTemplate.
		/// </summary>
		public ContainerTemplate ActiveContainerTemplate { get; set; }
		/// <summary>
		/// Gets/Sets the Active Form Line.
		/// </summary>
		public string ActiveFormLine { get; set; }
		/// <summary>
		/// Gets/Sets the Active Form Field Address.
		/// </summary>
		public ValueAddress ActiveFormFieldAddress { get; set; }
		#endregion
	}
}
