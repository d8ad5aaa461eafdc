/*
 * Holds a list of module name and version pairs. The list starts empty, and VersionList can
 * replace it as a whole.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Delivery
{
	public class DeliveryServiceVersionList
	{
		public DeliveryServiceVersionList()
		{
			myVersionList = new List<DeliveryServiceVersionItem>();
		}

		public IList<DeliveryServiceVersionItem> VersionList
		{
			get { return myVersionList; }
			set { myVersionList = value; }
		}

		IList<DeliveryServiceVersionItem> myVersionList;
	}

	public class DeliveryServiceVersionItem
	{
		/// <summary>
		/// The arguments overwrite the empty-string field defaults, so passing null leaves the name
		/// or version null.
		/// </summary>
		public DeliveryServiceVersionItem(string moduleName, string version)
		{
			myModuleName = moduleName;
			myModuleVersion = version;
		}

		public string ModuleName
		{
			get { return myModuleName; }
			set { myModuleName = value; }
		}

		public string ModuleVersion
		{
			get { return myModuleVersion; }
			set { myModuleVersion = value; }
		}

		string myModuleName = "";
		string myModuleVersion = "";
	}
}
