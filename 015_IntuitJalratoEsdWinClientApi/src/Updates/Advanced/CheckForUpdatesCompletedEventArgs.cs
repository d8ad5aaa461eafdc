using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.CheckForUpdatesCompleted"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CheckForUpdatesCompletedEventArgs : AsyncCompletedEventArgs
	{
		private bool mUpdatesAvailable;
		private bool mDownloadRequired;

		/// <summary>
		/// User state is always null; the UserState member below hides the base one and also
		/// returns null.
		/// </summary>
		internal CheckForUpdatesCompletedEventArgs(Exception error, bool canceled, bool updatesAvailable, bool downloadRequired)
			: base(error, canceled, null)
		{
			// Both flags are only meaningful when error is null and canceled is false.
			this.mUpdatesAvailable = updatesAvailable;
			this.mDownloadRequired = downloadRequired;
		}

		/// <summary>Gets a value indicating whether the update process had updates it needed to process.</summary>
		public bool UpdatesAvailable
		{
			get { return this.mUpdatesAvailable; }
		}

		/// <summary>Gets a value indicating whether the update process had updates to download.</summary>
		public bool DownloadRequired
		{
			get { return this.mDownloadRequired; }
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
