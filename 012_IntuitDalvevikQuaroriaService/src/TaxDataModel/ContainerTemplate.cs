using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify containers / forms in TaxReturnProject 
	/// as templates for similar ContainerTemplates.
	/// ContainerTemplates form a master list that is used by GroupTemplate to resolve  
	/// GroupCopies in TaxReturnProject.
	/// </summary>
	public class ContainerTemplate
	{
		#region Constructor and Destructor
		/// <summary>
		/// Constructor - defines a ContainerTemplate
		/// </summary>
		public ContainerTemplate() { }

		/// <summary>
		/// Constructor - defines a ContainerTemplate
		/// </summary>
		/// <param name="runtime"></param>
		/// <param name="id"></param>
		public ContainerTemplate(TdmRuntime runtime, string id) : this(runtime.Id, id) { }

		/// <summary>
		/// Constructor - defines a ContainerTemplate
		/// </summary>
		/// <param name="runtimeId"></param>
		/// <param name="id"></param>
		public ContainerTemplate(string runtimeId, string id) : this()
		{
			myId = id;
			myRuntime = runtimeId;
		}
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// Template Id for Container Template.
		/// </summary>
		private string myId = string.Empty;
		/// <summary>
		/// Runtime Id for Container Template.
		/// </summary>
		private string myRuntime = string.Empty;
		/// <summary>
		/// Long Name for Container Template.
		/// </summary>
		private string myLongName = string.Empty;
		/// <summary>
		/// Short Name for Container Template.
		/// </summary>
		private string myShortName = string.Empty;
		/// <summary>
		/// Description for Container Template.
		/// </summary>
		private string myDescription = string.Empty;
		/// <summary>
		/// Flag for internal for Container Template.
		/// </summary>
		private bool myInternal = false;
		/// <summary>
		/// List of child Container Templates for Container Template.
		/// </summary>
		private List<ContainerTemplate> myChildren = new List<ContainerTemplate>();
		#endregion

		#region Properties
		/// <summary>
		/// The Id for Container for this Template Container.
		/// </summary>
		public string Id
		{
			set
			{
				myId = value;
			}
			get
			{
				return myId;
			}
		}
		/// <summary>
		/// The Runtime Id for Container for this Template Container.
		/// </summary>
		public string RuntimeId
		{
			set
			{
				myRuntime = value;
			}
			get
			{
				return myRuntime;
			}
		}
		/// <summary>
		/// The Long Name for Container for this Template Container.
		/// </summary>
		public string LongName
		{
			set
			{
				myLongName = value;
			}
			get
			{
				return myLongName;
			}
		}
		/// <summary>
		/// The Short Name for Container for this Template Container.
		/// </summary>
		public string ShortName
		{
			set
			{
				myShortName = value;
			}
			get
			{
				return myShortName;
			}
		}
		/// <summary>
		/// The Description for Container for this Template Container.
		/// </summary>
		public string Description
		{
			set
			{
				myDescription = value;
			}
			get
			{
				return myDescription;
			}
		}
		/// <summary>
		/// Sets if this container is an internal container.
		/// </summary>
		public bool Internal
		{
			set
			{
				myInternal = value;
			}
			get
			{
				return myInternal;
			}
		}
		/// <summary>
		/// Gets the list of templates subordinate to this Container Template.
		/// </summary>
		public IList<ContainerTemplate> Children
		{
			// This returns the live list, so callers add and remove children in place. With no
			// setter, the list object itself is never replaced.
			get { return myChildren; }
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

			// The exact type must match, so a subclass instance never equals a ContainerTemplate.
			if (obj.GetType() != typeof(ContainerTemplate))
			{
				return false;
			}

			ContainerTemplate rec = obj as ContainerTemplate;

			if (rec == null)
			{
				return false;
			}

			// Identity is Id plus RuntimeId. Names, description, the Internal flag and children
			// are ignored. If either field is null, the result is not equal.
			return (myId != null && myRuntime != null && myId.Equals(rec.myId) && myRuntime.Equals(rec.myRuntime));
		}
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// This uses the same two fields as Equals, so equal templates hash alike.
			return myId.GetHashCode() + myRuntime.GetHashCode();
		}

		public static bool operator ==(ContainerTemplate obj1, ContainerTemplate obj2)
		{
			// Casting to object compares references without recursing into this operator. Two
			// nulls are equal.
			if (((object)obj1) != null)
			{
				return obj1.Equals(obj2);
			}
			return ((object)obj2) == null;
		}

		public static bool operator !=(ContainerTemplate obj1, ContainerTemplate obj2)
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
