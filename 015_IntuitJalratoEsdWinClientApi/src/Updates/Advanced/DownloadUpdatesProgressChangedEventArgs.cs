using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.DownloadUpdatesProgressChanged"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DownloadUpdatesProgressChangedEventArgs : ProgressChangedEventArgs
	{
		private TimeSpan? mEstimatedTimeRemaining;

		/// <summary>
		/// Progress percentage is passed straight to ProgressChangedEventArgs without a range
		/// check.
		/// </summary>
		internal DownloadUpdatesProgressChangedEventArgs(int progressPercentage, TimeSpan? estimatedTimeRemaining)
			: base(progressPercentage, null)
		{
			this.mEstimatedTimeRemaining = estimatedTimeRemaining;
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
	}
}
