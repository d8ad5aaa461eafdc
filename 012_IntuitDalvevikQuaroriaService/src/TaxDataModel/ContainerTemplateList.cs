using System.Collections.Generic;
using System.Collections;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify templates that comprise 
	/// TaxReturnProject for late retrieval and organization into trees.
	/// </summary>
	public class ContainerTemplateList
	{
		#region Data Member Declarations
		/// <summary>
		/// Parent Group Template for Container Template List.
		/// </summary>
		private GroupTemplate myParent = new GroupTemplate();
		/// <summary>
		/// Template list for Container Template List.
		/// </summary>
		private IList<ContainerTemplate> myTemplates = new List<ContainerTemplate>();
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the parent group template of this list.
		/// </summary>
		public GroupTemplate Parent
		{
			// This starts as a parameterless GroupTemplate with empty Id and RuntimeId, so it is
			// not null unless a caller assigns null.
			get { return myParent; }
			set { myParent = value; }
		}
		/// <summary>
		/// Gets/Sets the list of templates subordinate to this copy.
		/// </summary>
		public IList<ContainerTemplate> Templates
		{
			// The setter replaces the whole list. References taken earlier keep pointing at the
			// old list.
			get { return myTemplates; }
			set { myTemplates = value; }
		}
		#endregion
	}
}
