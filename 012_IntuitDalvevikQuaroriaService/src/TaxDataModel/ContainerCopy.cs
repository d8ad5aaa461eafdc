using System;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify containers / forms in TaxReturnProject and organize them in subordinate lists.
	/// </summary>
	public class ContainerCopy
	{
		#region Enumerations
		/// <summary>
		/// Container Types that may exist.
		/// </summary>
		public enum ContainerType
		{
			/// <summary>
			/// Unknown is the first member, so a new ContainerCopy's Type is Unknown until it is
			/// set.
			/// </summary>
			Unknown, 
			SingleCopy, 
			MultipleCopy, 
			Associated,
			Itemization
		};
		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// Constructor - defines a ContainerCopy
		/// </summary>
		public ContainerCopy() { }
		/// <summary>
		/// Constructor - defines a ContainerCopy
		/// </summary>
		/// <param name="runtime"></param>
		/// <param name="address"></param>
		public ContainerCopy(TdmRuntime runtime, string address) : this(runtime.Id, address) { }
		/// <summary>
		/// Constructor - defines a ContainerCopy
		/// </summary>
		/// <param name="runtimeId"></param>
		/// <param name="address"></param>
		public ContainerCopy(string runtimeId, string address) : this()
		{
			myAddress = address;
			myRuntime = runtimeId;
		}
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// Container Address of the Container Copy.
		/// </summary>
		private string myAddress = string.Empty;
		/// <summary>
		/// Template Address of the Container Copy.
		/// </summary>
		private string myTemplateAddress = string.Empty;
		/// <summary>
		/// Short Name of the Container Copy.
		/// </summary>
		private string myShortName = string.Empty;
		/// <summary>
		/// Long Name of the Contaner Copy.
		/// </summary>
		private string myLongName = string.Empty;
		/// <summary>
		/// Used flag of the Container Copy.
		/// </summary>
		private bool myUsed = false;
		/// <summary>
		/// User Data flag of the Container Copy.
		/// </summary>
		private bool hasUserData = false;
		/// <summary>
		/// Done flag of the Container Copy.
		/// </summary>
		private bool myDone = false;
		/// <summary>
		/// Part of Return flag of the Container Copy.
		/// </summary>
		private bool myPartOfReturn = false;
		/// <summary>
		/// Runtime Id of the Container Copy.
		/// </summary>
		private string myRuntime = string.Empty;
		/// <summary>
		/// Hidden flag of the Container Copy.
		/// </summary>
		private bool myHidden = false;
		/// <summary>
		/// Container copy error count.
		/// </summary>
		private int myErrorCount = 0;
		/// <summary>
		/// AutomatorId for the container
		/// </summary>
		private string myAutomationId = String.Empty;
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets AutomationId for the container.
		/// </summary>
		public string AutomationId
        {
			get
            {
				myAutomationId = myTemplateAddress; 
				return myAutomationId;
			}

			set
            {
				myAutomationId = value;
			}
		}
		/// <summary>
		/// Gets/Sets the type of container this Copy represents.
		/// </summary>
		public ContainerType Type { get; set; }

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
		/// The TemplateAddress within Tax Data Model for Groups within the project.
		/// </summary>
		public string TemplateAddress
		{
			// TemplateAddress plays no part in equality. Two copies with the same template but
			// different Address are distinct.
			set
			{
				myTemplateAddress = value;
			}
			get
			{
				return myTemplateAddress;
			}
		}
		/// <summary>
		/// The ShortName within Tax Data Model for Groups within the project.
		/// </summary>
		public string ShortName
		{
			set
			{
				myShortName = value;
			}
			get { return myShortName; }
		}
		/// <summary>
		/// The LongName within Tax Data Model for Groups within the project.
		/// </summary>
		public string LongName
		{
			set
			{
				myLongName = value;
			}
			get { return myLongName; }
		}
		/// <summary>
		/// The Used flag within Tax Data Model for Groups within the project.
		/// </summary>
		public bool Used
		{
			// Used, HasUserData, Done, PartOfReturn and Hidden all start false and are
			// independent. No setter updates another flag.
			set
			{
				myUsed = value;
			}
			get { return myUsed; }
		}
		/// <summary>
		/// The User Data flag within Tax Data Model for Groups within the project.
		/// </summary>
		public bool HasUserData
		{
			set 
			{ 
				hasUserData = value; 
			}

			get
			{
				return hasUserData;
			}
		}
		/// <summary>
		/// The Done flag within Tax Data Model for Groups within the project.
		/// </summary>
		public bool Done
		{
			set
			{
				myDone = value;
			}
			get { return myDone; }
		}
		/// <summary>
		/// The PartOfReturn flag within Tax Data Model for Groups within the project.
		/// </summary>
		public bool PartOfReturn
		{
			set
			{
				myPartOfReturn = value;
			}
			get { return myPartOfReturn; }
		}
		/// <summary>
		/// The RuntimeId Data within Tax Data Model for Groups within the project.
		/// </summary>
		public string RuntimeId
		{
			set
			{
				myRuntime = value;
			}
			get { return myRuntime; }
		}
		/// <summary>
		/// The Hidden flag within Tax Data Model for Groups within the project.
		/// </summary>
		public bool Hidden
		{
			set
			{
				myHidden = value;
			}
			get { return myHidden; }
		}
		/// <summary>
		/// The ErrorCount within Tax Data Model for Groups within the project.
		/// </summary>
		public int ErrorCount
		{
			set
			{
				myErrorCount = value;
			}
			// The value is stored as given. Nothing here keeps it non-negative or ties it to Done.
			get { return myErrorCount; }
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

			// The exact type must match, so a subclass instance never equals a ContainerCopy.
			if (obj.GetType() != typeof(ContainerCopy))
			{
				return false;
			}

			ContainerCopy rec = obj as ContainerCopy;

			if (rec == null)
			{
				return false;
			}

			// Identity is Address plus RuntimeId. Names, flags, error count, Type and
			// TemplateAddress are ignored.
			return (myRuntime != null && myAddress.Equals(rec.myAddress) && myRuntime.Equals(rec.myRuntime));
		}
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// This uses the same two fields as Equals, so equal copies hash alike.
			return myAddress.GetHashCode() + myRuntime.GetHashCode();
		}

		public static bool operator ==(ContainerCopy obj1, ContainerCopy obj2)
		{
			// Casting to object compares references without recursing into this operator. Two
			// nulls are equal.
			if (((object)obj1) != null)
			{
				return obj1.Equals(obj2);
			}
			return ((object)obj2) == null;
		}

		public static bool operator !=(ContainerCopy obj1, ContainerCopy obj2)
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
