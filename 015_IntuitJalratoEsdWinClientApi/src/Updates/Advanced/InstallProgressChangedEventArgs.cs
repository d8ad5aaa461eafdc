using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.InstallProgressChanged"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class InstallProgressChangedEventArgs : ProgressChangedEventArgs
	{
		private TimeSpan? mEstimatedTimeRemaining;
		private string mCurrentTaskDescription;
		private bool mAllowCancelation;
		private bool mWaitingForInstallerService;

		/// <summary>
		/// The constructor takes a non-nullable TimeSpan, so EstimatedTimeRemaining from this class
		/// is never null even though the property type allows it.
		/// </summary>
		internal InstallProgressChangedEventArgs(int progressPercentage, TimeSpan estimatedTimeRemaining, string currentTaskDescription, bool allowCancelation, bool waitingForInstallerService)
			: base(progressPercentage, null)
		{
			this.mEstimatedTimeRemaining = estimatedTimeRemaining;
			this.mCurrentTaskDescription = currentTaskDescription;
			this.mAllowCancelation = allowCancelation;
			// While this is true, the installer service is busy with another install and progress
			// has not started for the current task.
			this.mWaitingForInstallerService = waitingForInstallerService;
		}
		
		/// <summary>Gets progress robust estimated time remaining if available, or null otherwise.</summary>
		public TimeSpan? EstimatedTimeRemaining
		{
			get { return this.mEstimatedTimeRemaining; }
		}
		/// <summary>Gets the current task description.</summary>
		public string CurrentTaskDescription
		{
			get { return this.mCurrentTaskDescription; }
		}
		/// <summary>Gets a value indicating whether the current installation can be canceled at this juncture to stop the operation.</summary>
		public bool AllowCancelation
		{
			get { return this.mAllowCancelation; }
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
