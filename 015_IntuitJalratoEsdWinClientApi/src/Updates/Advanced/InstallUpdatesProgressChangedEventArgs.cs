using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.InstallUpdatesProgressChanged"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class InstallUpdatesProgressChangedEventArgs : ProgressChangedEventArgs
	{
		private TimeSpan? mEstimatedTimeRemaining;
		private bool mWaitingForInstallerService;

		/// <summary>
		/// Unlike the single-install event, the estimate here may be null.
		/// </summary>
		internal InstallUpdatesProgressChangedEventArgs(int percentage, TimeSpan? estimatedTimeRemaining, bool waitingForInstallerService)
			: base(percentage, null)
		{
			this.mEstimatedTimeRemaining = estimatedTimeRemaining;
			this.mWaitingForInstallerService = waitingForInstallerService;
		}
		/// <summary>Gets progress robust estimated time remaining for installation process, not including downloads, if available or null if not.</summary>
		public TimeSpan? EstimatedTimeRemaining
		{
			get { return this.mEstimatedTimeRemaining; }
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
		/// <summary>Gets the value indicating if we are waiting for the previous installation to finish before starting current task.</summary>
		public bool WaitingForInstallerService
		{
			get
			{
				return this.mWaitingForInstallerService;
			}
		}
	}
}
