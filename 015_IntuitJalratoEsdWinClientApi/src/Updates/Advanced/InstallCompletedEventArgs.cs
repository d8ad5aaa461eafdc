using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.InstallCompleted"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class InstallCompletedEventArgs : AsyncCompletedEventArgs
	{
		private RestartType mRequiredRestartType;
		private bool mRetryable;

		/// <summary>
		/// Retryable is reported alongside error and cancel so the host can choose whether to
		/// prompt again later.
		/// </summary>
		internal InstallCompletedEventArgs(Exception error, bool canceled, RestartType requiredRestartType, bool retryable)
			: base(error, canceled, null)
		{
			this.mRequiredRestartType = requiredRestartType;
			this.mRetryable = retryable;
		}

		/// <summary>Gets the required system restart type at the end of this activity.</summary>
		public RestartType RequiredRestartType
		{
			get { return this.mRequiredRestartType; }
		}
		/// <summary>Gets a value indicating whether the system should respond to InstallManager FormClosed event by showing a retry prompt
		/// on the next application run.</summary>
		public bool Retryable
		{
			get { return this.mRetryable; }
		}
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
