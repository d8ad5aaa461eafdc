using System;
using System.ComponentModel;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>The <see cref="UpdateManager.DownloadUpdatesCompleted"/> event type.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DownloadUpdatesCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// Only the error and cancel state are carried; there is no extra download result data.
		/// </summary>
		internal DownloadUpdatesCompletedEventArgs(Exception error, bool canceled)
			: base(error, canceled, null)
		{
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
