
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify a payer within
	/// the more general Intuit.Dalvevik.Tax TaxPayer class.
	/// </summary>
	public class TaxPayer
	{
		#region Constructor and Destructor
		/// <summary>
		/// Constructor - defines a TaxPayer
		/// </summary>
		public TaxPayer() { }
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// The first name of the taxpayer.
		/// </summary>
		private string myFirstName = string.Empty;
		/// <summary>
		/// The last within Tax Data Model for Groups within the project.
		/// </summary>
		private string myLastName = string.Empty;
		/// <summary>
		/// The business name of the taxpayer.
		/// </summary>
		private string myBusinessName;
		/// <summary>
		/// The Primary Id of the taxpayer.
		/// </summary>
		private string myPrimaryId;
		/// <summary>
		/// The Secondary Id of the taxpayer.
		/// </summary>
		private string mySecondaryId;
		#endregion

		#region Properties
		/// <summary>
		/// The first name within Tax Data Model for Groups within the project.
		/// </summary>
		public string FirstName
		{
			// FirstName and LastName start empty, while BusinessName, PrimaryId and SecondaryId
			// start null. Callers must handle both.
			set
			{
				myFirstName = value;
			}
			get { return myFirstName; }
		}
		/// <summary>
		/// The last within Tax Data Model for Groups within the project.
		/// </summary>
		public string LastName
		{
			set
			{
				myLastName = value;
			}
			get { return myLastName; }
		}
		/// <summary>
		/// The business name within Tax Data Model for Groups within the project.
		/// </summary>
		public string BusinessName
		{
			// Unlike the name fields, BusinessName has no initialiser and is null until set.
			set
			{
				myBusinessName = value;
			}
			get { return myBusinessName; }
		}
		/// <summary>
		/// The Primary ID within Tax Data Model for Groups within the project.
		/// </summary>
		public string PrimaryId
		{
			// PrimaryId and SecondaryId are null until set, and no format is checked here.
			set
			{
				myPrimaryId = value;
			}
			get { return myPrimaryId; }
		}
		/// <summary>
		/// The Secondary ID within Tax Data Model for Groups within the project.
		/// </summary>
		public string SecondaryId
		{
			set
			{
				mySecondaryId = value;
			}
			get { return mySecondaryId; }
		}
		#endregion
	}
}
