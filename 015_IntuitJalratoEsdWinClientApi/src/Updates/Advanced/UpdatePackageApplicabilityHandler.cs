using System;
using System.Collections.ObjectModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents an update package applicability handler.</summary>
	public abstract class UpdatePackageApplicabilityHandler : MarshalByRefObject
	{
		/// <summary>Customizable way to support dynamic applicability.</summary>
		/// <param name="packages">All applicable <see cref="UpdatePackage"/> packages in order of package listing.</param>
		/// <returns>Custom <see cref="UpdatePackage"/> collection in order they should be installed.</returns>
		public abstract Collection<UpdatePackage> DetermineUpdatePackageSequence(ReadOnlyCollection<UpdatePackage> packages);
	}
}
