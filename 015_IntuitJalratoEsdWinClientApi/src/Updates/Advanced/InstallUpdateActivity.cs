using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents a install update activity.</summary>
	public class InstallUpdateActivity : UpdateActivity
	{
		#region ===== constructors =====

		/// <summary>Constructor of install update activity.</summary>
		internal InstallUpdateActivity()
			: base()
		{ }
		
		#endregion

		#region ===== methods =====

		private RestartType mRequiredRestartType;
		/// <summary>Gets the required system restart type at the end of this activity.</summary>
		public RestartType RequiredRestartType
		{
			get
			{
				return this.mRequiredRestartType;
			}
		}

		/// <summary>Sets the required system restart type at the end of this activity.</summary>
		internal void SetRequiredRestartType(RestartType value)
		{
			this.mRequiredRestartType = value;
		}

		/// <summary>
		/// False unless SetFallbackMode is called; when it is true, FallbackTrigger is expected to
		/// hold the HRESULT that caused it.
		/// </summary>
		private bool mFallbackMode;
		/// <summary>Gets a value indicating whether this installation was installed through fallback procedure.</summary>
		public bool FallbackMode
		{
			get
			{
				return this.mFallbackMode;
			}
		}

		/// <summary>Sets a value indicating whether this installation was installed through fallback procedure.</summary>
		internal void SetFallbackMode(bool value)
		{
			this.mFallbackMode = value;
		}

		/// <summary>
		/// Null means no fallback happened, so it is kept separate from a real HRESULT of zero.
		/// </summary>
		private int? mFallbackTrigger;
		/// <summary>If this installation was installed through fallback procedure, gets a value representing
		/// the HRESULT value that triggered the procedure or null otherwise.</summary>
		public int? FallbackTrigger
		{
			get
			{
				return this.mFallbackTrigger;
			}
		}

		/// <summary>Sets a value representing the HRESULT value that triggered the procedure or null otherwise.</summary>
		internal void SetFallbackTrigger(int? fallbackTrigger)
		{
			this.mFallbackTrigger = fallbackTrigger;
		}
		#endregion
	}
}
