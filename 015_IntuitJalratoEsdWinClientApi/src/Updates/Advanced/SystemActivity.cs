namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents a system activity.</summary>
	public class SystemActivity : ActivityBase
	{
		#region ===== constructors =====

		/// <summary>Constructor of system activity.</summary>
		public SystemActivity()
			: base()
		{ }
		
		#endregion
	}
}
