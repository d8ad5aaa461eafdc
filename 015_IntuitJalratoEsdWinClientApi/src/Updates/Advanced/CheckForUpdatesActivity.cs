using Intuit.Jalrato.Esd.Core.Portable.Exceptions;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents a check-for-updates activity.</summary>
	public class CheckForUpdatesActivity : UpdateActivity
	{
		#region ===== constructors =====

		/// <summary>Constructor of check-for-updates activity.</summary>
		internal CheckForUpdatesActivity()
			: base()
		{ }
		
		#endregion

		#region ===== methods =====

		/// <summary>Not implemented for check for updates.</summary>
		public override UpdatePackage UpdatePackage
		{
			get
			{
				// Callers reading a base-class reference must not assume these overrides return a
				// value; the check activity carries no package or patch.
				throw new EsdNotImplementedException();
			}
		}

		/// <summary>Not implemented for check for updates.</summary>
		public override MicrosoftPatchInfo MicrosoftPatchInfo
		{
			get
			{
				throw new EsdNotImplementedException();
			}
		}

		#endregion
	}
}
