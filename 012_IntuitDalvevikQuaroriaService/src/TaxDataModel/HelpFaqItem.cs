using System;
using Intuit.Dalvevik.Quaroria.Service.Help;

namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
	/// <summary>
	/// This class defines a class to be used to identify help/faq custom content in TaxDataModel. 
	/// </summary>
	public class HelpFaqItem
	{
		#region Constructor and Destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public HelpFaqItem() { }
		#endregion

		#region Data Member Declarations
		/// <summary>
		/// The id for the item.
		/// </summary>
		private string myScreenId = string.Empty;
		/// <summary>
		/// The HelpType for item.
		/// </summary>
		private HelpType myType;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the screen id.
		/// </summary>
		public string ScreenID
		{
			// ScreenID starts as an empty string rather than null.
			set
			{
				myScreenId = value;
			}
			get
			{
				return myScreenId;
			}
		}
		/// <summary>
		/// Gets or sets the HelpType.
		/// </summary>
		public HelpType Type
		{
			// Until it is set, Type holds the default value of HelpType.
			set
			{
				myType = value;
			}
			get
			{
				return myType;
			}
		}
		#endregion
	}
}
