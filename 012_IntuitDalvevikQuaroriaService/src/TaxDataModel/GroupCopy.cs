using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify groups / workflow items in 
	/// TaxReturnProject and organize them using a tree structure.
	/// </summary>
	public class GroupCopy
	{
		#region Constructor and Destructor
		/// <summary>
		/// Constructor - defines a GroupCopy
		/// </summary>
		public GroupCopy() { }
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// Group Copy Address for Group Copy.
		/// </summary>
		private string myAddress = string.Empty;
		/// <summary>
		/// Group Template for item being copied for Group Copy.
		/// </summary>
		private GroupTemplate myTemplate = new GroupTemplate();
		/// <summary>
		/// Parent Group Copy of the Group Copy.
		/// </summary>
		private GroupCopy myParent;
		/// <summary>
		/// Chile copy group list of Group Copy.
		/// </summary>
		private IList<GroupCopy> myChildren = new List<GroupCopy>();
		#endregion

		#region Properties
		/// <summary>
		/// The address within Tax Data Model for Groups within the project.
		/// </summary>
		public string Address
		{
			set
			{
				myAddress = value;
			}
			get
			{
				return myAddress;
			}
		}
		/// <summary>
		/// The template assigned to Groups within the project.
		/// </summary>
		public GroupTemplate Template
		{
			set
			{
				myTemplate = value;
			}
			get
			{
				return myTemplate;
			}
		}
		/// <summary>
		/// The parent copy of Groups within the project.
		/// </summary>
		public GroupCopy Parent
		{
			set
			{
				// Parent and Children are not kept in step. Setting one does not update the other.
				myParent = value;
			}
			get
			{
				return myParent;
			}
		}
		/// <summary>
		/// Gets/Sets the list of children subordinate to this group.
		/// </summary>
		public IList<GroupCopy> Children
		{
			get { return myChildren; }
			set { myChildren = value; }
		}
		#endregion

		#region Overloaded Comparison Operators
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			// The exact type must match, so a subclass instance never equals a GroupCopy.
			if (obj.GetType() != typeof(GroupCopy))
			{
				return false;
			}

			GroupCopy rec = obj as GroupCopy;

			if (rec == null)
			{
				return false;
			}

			// Two copies are equal when Address matches and their templates are equal by Id and
			// RuntimeId. Parent and Children are ignored.
			return (myAddress != null && myTemplate != null && myAddress.Equals(rec.myAddress) && myTemplate.Equals(rec.myTemplate));
		}
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// This combines the same fields Equals uses. The template part is hashed from its Id
			// and RuntimeId.
			return myAddress.GetHashCode() + myTemplate.GetHashCode();
		}

		public static bool operator ==(GroupCopy obj1, GroupCopy obj2)
		{
			// Casting to object compares references without recursing into this operator. Two
			// nulls are equal.
			if (((object)obj1) != null)
			{
				return obj1.Equals(obj2);
			}
			return ((object)obj2) == null;
		}

		public static bool operator !=(GroupCopy obj1, GroupCopy obj2)
		{
			if (((object)obj1) != null)
			{
				return !obj1.Equals(obj2);
			}
			return ((object)obj2) != null;
		}
		#endregion
	}
}
