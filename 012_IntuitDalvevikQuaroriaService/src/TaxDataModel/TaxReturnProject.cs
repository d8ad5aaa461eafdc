using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify a TaxReturnProject 
	/// within Intuit.Dalvevik.Tax.
	/// </summary>
	public class TaxReturnProject
	{
		#region Constructor and Destructor
		/// <summary>
		/// This is private, so every project gets its runtime and return ids through the public
		/// constructors. Field initialisers still run first.
		/// </summary>
		private TaxReturnProject() { }
		/// <summary>
		/// Constructor - defines a TaxReturnProject
		/// </summary>
		/// <param name="runtime"></param>
		/// <param name="id"></param>
		public TaxReturnProject(TdmRuntime runtime, string id) : this(runtime.Id, id) { }
		/// <summary>
		/// Constructor - defines a TaxReturnProject
		/// </summary>
		/// <param name="runtimeId"></param>
		/// <param name="id"></param>
		public TaxReturnProject(string runtimeId, string id) : this()
		{
			myRuntime = runtimeId;
			myId = id;
			// The persistence name stays empty until it is assigned through PersistenceName.
			myPersistenceName = string.Empty;
		}
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// Return ID of TaxReturnProject.
		/// </summary>
		private string myId = string.Empty;
		/// <summary>
		/// Rutnime Id of TaxReturnProject.
		/// </summary>
		private string myRuntime = string.Empty;
		/// <summary>
		/// Persistance Name of TaxReturnProject.
		/// </summary>
		private string myPersistenceName = string.Empty;
		/// <summary>
		/// Flag for if the TaxReturnProject has updated since last persistence.
		/// </summary>
		private bool myDirty;
		/// <summary>
		/// Name Property for the TaxReturnProject
		/// </summary>
		private string myName = string.Empty;
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the return ID.
		/// </summary>
		public string Id
		{
			get { return myId; }
			set { myId = value; }
		}
		/// <summary>
		/// Gets/Sets the runtime ID.
		/// </summary>
		public string RuntimeId
		{
			get { return myRuntime; }
			set { myRuntime = value; }
		}
		/// <summary>
		/// Gets/Sets the persistence name.
		/// </summary>
		public string PersistenceName
		{
			get { return myPersistenceName; }
			set { myPersistenceName = value; }
		}
		/// <summary>
		/// Gets/Sets the dirty flag.
		/// </summary>
		public bool Dirty
		{
			// The flag is only stored here. Nothing in this class sets Dirty when other properties
			// change.
			get { return myDirty; }
			set { myDirty = value; }
		}
		/// <summary>
		/// Gets/Sets the name.
		/// </summary>
		public string Name
		{
			get { return myName; }
			set { myName = value; }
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

			// The exact type must match, so a subclass instance never equals a TaxReturnProject.
			if (obj.GetType() != typeof(TaxReturnProject))
			{
				return false;
			}

			TaxReturnProject rec = obj as TaxReturnProject;

			if (rec == null)
			{
				return false;
			}

			// Identity is Id plus RuntimeId. PersistenceName, Name and Dirty are ignored, so
			// projects that differ only in those still compare equal.
			return (myRuntime != null && myId != null && myId.Equals(rec.myId) && myRuntime.Equals(rec.myRuntime));
		}
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// This uses the same two fields as Equals, so equal projects hash alike.
			return myId.GetHashCode() + myRuntime.GetHashCode();
		}

		public static bool operator ==(TaxReturnProject obj1, TaxReturnProject obj2)
		{
			// Casting to object compares references without recursing into this operator. Two
			// nulls are equal.
			if (((object)obj1) != null)
			{
				return obj1.Equals(obj2);
			}
			return ((object)obj2) == null;
		}

		public static bool operator !=(TaxReturnProject obj1, TaxReturnProject obj2)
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
