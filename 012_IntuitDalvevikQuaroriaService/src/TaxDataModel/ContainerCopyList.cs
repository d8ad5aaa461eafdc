using System.Collections.Generic;
using System.Collections;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify groups / workflow items in 
	/// TaxReturnProject and organize them using a list structure.
	/// </summary>
	public class ContainerCopyList
	{
		#region Data Member Declarations
		/// <summary>
		/// Parent Copy Group for Container Copy List.
		/// </summary>
		private GroupCopy myParent = new GroupCopy();
		/// <summary>
		/// Container List for Container Copy List.
		/// </summary>
		private IList<ContainerCopy> myContainers = new List<ContainerCopy>();
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the parent of this copy.
		/// </summary>
		public GroupCopy Parent
		{
			// This defaults to a new empty GroupCopy rather than null, so Parent is not null
			// unless assigned.
			get { return myParent; }
			set { myParent = value; }
		}
		/// <summary>
		/// Gets/Sets the list of containers subordinate to this group.
		/// </summary>
		public IList<ContainerCopy> Containers
		{
			// The getter returns the live list for in-place edits. The setter swaps in a whole new
			// list.
			get { return myContainers; }
			set { myContainers = value; }
		}
		#endregion
	}
}
