using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.InstallUpdatesCompleted"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class InstallUpdatesCompletedEventArgs : AsyncCompletedEventArgs
	{
		private RestartType mRequiredRestartType;
		private bool mretryable;

		/// <summary>
		/// The restart type is reported even on failure or cancel, so the host still knows whether
		/// a restart is needed.
		/// </summary>
		internal InstallUpdatesCompletedEventArgs(Exception error, bool canceled, RestartType requiredRestartType, bool retryable)
			: base(error, canceled, null)
		{
			this.mRequiredRestartType = requiredRestartType;
			this.mretryable = retryable;
		}
		/// <summary>Gets the required system restart type at the end of this activity.</summary>
		public RestartType RequiredRestartType
		{
			get { return this.mRequiredRestartType; }
		}
		/// <summary>Gets a value indicating whether even on cancel the system should show retry prompt after next system start.</summary>
		public bool Retryable { get { return this.mretryable; } }
		/// <summary>This property is not relevant for this class.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object UserState
		{
			get
			{
				return null;
			}
		}
	}
}
