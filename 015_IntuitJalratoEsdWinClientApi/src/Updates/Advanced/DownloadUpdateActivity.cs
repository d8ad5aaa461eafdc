namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents a download update activity.</summary>
	public class DownloadUpdateActivity : UpdateActivity
	{
		#region ===== constructors =====

		/// <summary>Constructor of download update activity.</summary>
		internal DownloadUpdateActivity()
			: base()
		{ }

		#endregion

		#region ===== methods =====

		/// <summary>Gets the bytes that were transferred by the <see cref="DownloadUpdatesAsync()" /> method.</summary>
		public long BytesTransferred
		{
			// Setters are public here, unlike the internal setters on the other activity types.
			get;
			set;
		}

		/// <summary>Gets the Url of the file that was being downloaded when failure occurred or null if not sure/available.</summary>
		public string FailedFileUrl
		{
			// Both failure fields are null when the failing file is not known.
			get;
			set;
		}

		/// <summary>Gets the name of the file that was being downloaded when failure occurred or null if not sure/available.</summary>
		public string FailedFileLocalName
		{
			get;
			set;
		}
		#endregion
	}
}
