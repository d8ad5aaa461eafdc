using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.CheckForUpdatesProgressChanged"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CheckForUpdatesProgressChangedEventArgs : ProgressChangedEventArgs
	{
		private TimeSpan? mEstimatedTimeRemaining;

		/// <summary>
		/// The estimate is nullable; null means no estimate is available yet.
		/// </summary>
		internal CheckForUpdatesProgressChangedEventArgs(int progressPercentage, TimeSpan? estimatedTimeRemaining)
			: base(progressPercentage, null)
		{
			this.mEstimatedTimeRemaining = estimatedTimeRemaining;
		}
		/// <summary>Gets progress robust estimated time remaining for installation process to finish, not including downloads, if available or null if not.</summary>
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
	}
}
