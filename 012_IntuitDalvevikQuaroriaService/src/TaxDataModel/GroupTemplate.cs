using System;
using System.Collections;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify groups / areas in TaxReturnProject 
	/// as templates for similar GroupCopies.
	/// GroupTemplates form an organized tree of areas similar to the Workflow stream on the UI.
	/// </summary>
	public class GroupTemplate
	{
		#region Constructor and Destructor
		/// <summary>
		/// Constructor - defines a GroupTemplate
		/// </summary>
		public GroupTemplate(){ }

		/// <summary>
		/// Constructor - defines a GroupTemplate
		/// </summary>
		/// <param name="runtime"></param>
		/// <param name="id"></param>
		public GroupTemplate(TdmRuntime runtime, string id) : this(runtime.Id, id) { }

		/// <summary>
		/// Constructor - defines a GroupTemplate
		/// </summary>
		/// <param name="runtimeId"></param>
		/// <param name="id"></param>
		public GroupTemplate(string runtimeId, string id) : this()
		{
			// Only this constructor and the runtime overload preset the feature bits. The
			// parameterless constructor leaves all sixteen bits false, so SupportsFeature returns
			// false for every feature.
			myId = id;
			myRuntime = runtimeId;
			myFeatures[(int)Feature.TopicSearch] = true;
			myFeatures[(int)Feature.TaxSummary] = true;
			myFeatures[(int)Feature.TaxHistory] = true;
			// Both graph features start off and the other six start on. Callers change them
			// through SetFeatureSupport.
			myFeatures[(int)Feature.TaxSummaryGraph] = false;
			myFeatures[(int)Feature.TaxHistoryGraph] = false;
			myFeatures[(int)Feature.AuditDefense] = true;
			myFeatures[(int)Feature.QBImport] = true;
			myFeatures[(int)Feature.FinancialInstitutionImport] = true;
		}
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// Defines the types of agency this group is meant for.
		/// </summary>
		[Flags]
		public enum AgencyScopeType
        {
			/// <summary>
			/// Values are powers of two so scopes can be combined; e.g. Federal | State gives 3.
			/// None (0) means no agency bit is set.
			/// </summary>
			None = 0,
			Federal = 1,
			State = 2,
			City = 4,
		};

		/// <summary>
		/// Defintion of visual features that are available with this template.
		/// </summary>
		public enum Feature
        {
			/// <summary>
			/// Each value is used as a bit index into myFeatures, which holds 16 bits, so values
			/// must stay between 0 and 15.
			/// </summary>
			TopicSearch = 0,
			TaxSummary = 1,
			TaxHistory = 2,
			TaxSummaryGraph = 3,
			TaxHistoryGraph = 4,
			AuditDefense = 5,
			QBImport = 6,
			FinancialInstitutionImport = 7,
			StateFilingStatusHistory = 8,
		};

		/// <summary>
		/// Template Id for Group Template.
		/// </summary>
		private string myId = string.Empty;
		/// <summary>
		/// Runtime Id for the Group Template.
		/// </summary>
		private string myRuntime = string.Empty;
		/// <summary>
		/// Title for Group Template.
		/// </summary>
		private string myTitle = string.Empty;
		/// <summary>
		/// Long name for Group Template.
		/// </summary>
		private string myLongName = string.Empty;
		/// <summary>
		/// Short Name for Group Template.
		/// </summary>
		private string myShortName = string.Empty;
		/// <summary>
		// Agency Scope for Group Template.
		/// </summary>
		private AgencyScopeType myAgencyScope;
		/// <summary>
		/// Name property 
		/// </summary>
		private string myName = string.Empty;
		/// <summary>
		/// Tax year for Group Template.
		/// </summary>
		private string myTaxYear = string.Empty;
		/// <summary>
		/// Return type for Group Template.
		/// </summary>
		private string myReturnType = string.Empty;
		/// <summary>
		/// Complicance Id for Group Template.
		/// </summary>
		private string myComplianceId = string.Empty;
		/// <summary>
		/// MCT code for Group Template.
		/// </summary>
		private string myMctCode = string.Empty;
		/// <summary>
		/// Postal Code for Group Template.
		/// </summary>
		private string myPostalCode = string.Empty;
		/// <summary>
		/// Version for Group Template.
		/// </summary>
		private ushort myVersion;
		private string myBuildID = string.Empty;
		private string myCidVersion = string.Empty;

		/// <summary>
		/// Bit array to hold what features are supported by this template(search, add modify history alerts).
		/// </summary>
		private BitArray myFeatures = new BitArray(16);

		#endregion

		#region Properties
		/// <summary>
		/// The Id for Groups for this Template Group.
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
		/// The Runtime Id for Groups for this Template Group.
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
		/// The Title for Groups for this Template Group.
		/// </summary>
		public string Title
		{
			set
			{
				myTitle = value;
			}
			get
			{
				return myTitle;
			}
		}
		/// <summary>
		/// The LongName for Groups for this Template Group.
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
		/// The ShortName for Groups for this Template Group.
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
		/// The NAme for Groups for this Template Group.
		/// </summary>
		public string Name
		{
			get
			{
				// A null or empty LongName falls back to ShortName, which may itself be empty.
				return (LongName != null && LongName.Length > 0) ? LongName : ShortName;
			}
		}
		/// <summary>
		/// The TaxYear for Groups for this Template Group.
		/// </summary>
		public string TaxYear
		{
			set
			{
				myTaxYear = value;
			}
			get
			{
				return myTaxYear;
			}
		}
		/// <summary>
		/// The ReturnType for Groups for this Template Group.
		/// </summary>
		public string ReturnType
		{
			set
			{
				myReturnType = value;
			}
			get
			{
				return myReturnType;
			}
		}
		/// <summary>
		/// The AgencyScope for Groups for this Template Group.
		/// </summary>
		public AgencyScopeType AgencyScope
		{
			set
			{
				myAgencyScope = value;
			}
			get
			{
				return myAgencyScope;
			}
		}
		/// <summary>
		/// The ComplianceId for Groups for this Template Group.
		/// </summary>
		public string ComplianceId
		{
			set
			{
				myComplianceId = value;
			}
			get
			{
				return myComplianceId;
			}
		}
		/// <summary>
		/// The MctCode for Groups for this Template Group.
		/// </summary>
		public string MctCode
		{
			set
			{
				myMctCode = value;
			}
			get
			{
				return myMctCode;
			}
		}
		/// <summary>
		/// The PostalCode for Groups for this Template Group.
		/// </summary>
		public string PostalCode
		{
			set
			{
				myPostalCode = value;
			}
			get
			{
				return myPostalCode;
			}
		}
		/// <summary>
		/// The Version for Groups for this Template Group.
		/// </summary>
		public ushort Version
		{
			set
			{
				myVersion = value;
			}
			get
			{
				return myVersion;
			}
		}
		/// <summary>
		/// Gets or sets the build ID
		/// </summary>
		public string BuildID
		{
			set
			{
				myBuildID = value;
			}
			get
			{
				return myBuildID;
			}
		}
		/// <summary>
		/// Gets or sets the CID version which the group is built against
		/// </summary>
		public string CidVersion
		{
			set
			{
				myCidVersion = value;
			}
			get
			{
				return myCidVersion;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Check to see if this template supports the specified feature.
		/// </summary>
		/// <param name="testFeature">Feature to check for.</param> 
		/// <returns>Returns true if supporting, false if not.</returns>
		public bool SupportsFeature(Feature testFeature)
		{
			// The enum value is the bit index. An undefined value outside 0 to 15 makes BitArray
			// throw ArgumentOutOfRangeException.
			return myFeatures[(int)testFeature];
		}
		/// <summary>
		/// Set the specified feature to the specified support state.
		/// </summary>
		/// <param name="testFeature">Feature to set state for.</param> 
		/// <param name="state">State of the feature.</param> 
		public void SetFeatureSupport(Feature testFeature, bool state)
		{
			// This changes only this template instance. Other GroupTemplate objects with the same
			// Id keep their own bits.
			myFeatures[(int)testFeature] = state;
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

			// The exact type must match, so a subclass instance never equals a GroupTemplate, even
			// with the same ids.
			if (obj.GetType() != typeof(GroupTemplate))
			{
				return false;
			}

			GroupTemplate rec = obj as GroupTemplate;

			if (rec == null)
			{
				return false;
			}

			// Identity is Id plus RuntimeId only. Titles, names, version and feature bits are
			// ignored. A template whose Id is null equals nothing.
			return (myId != null && myId.Equals(rec.myId) && myRuntime.Equals(rec.myRuntime));
		}
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// This hashes the same two fields Equals compares, so equal templates hash alike and
			// work as dictionary keys.
			return myId.GetHashCode() + myRuntime.GetHashCode();
		}

		public static bool operator ==(GroupTemplate obj1, GroupTemplate obj2)
		{
			// Casting to object compares references and avoids calling this operator recursively.
			// Two nulls count as equal.
			if (((object)obj1) != null)
			{
				return obj1.Equals(obj2);
			}
			return ((object)obj2) == null;
		}

		public static bool operator !=(GroupTemplate obj1, GroupTemplate obj2)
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
