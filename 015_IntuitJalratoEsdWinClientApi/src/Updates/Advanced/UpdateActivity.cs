using System.ComponentModel;
using Intuit.Jalrato.Esd.Client.Common.Utilities;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Abstract base class that represents an update activity.</summary>
	public abstract class UpdateActivity : ActivityBase
	{
		#region ===== private members =====

		/// <summary>
		/// Both references stay null until the internal setters are called, so readers must allow
		/// for null.
		/// </summary>
		private UpdatePackage mUpdatePackage = null;
		private MicrosoftPatchInfo mMicrosoftPatchInfo = null;
		private bool mUserSolicited = false;

		#endregion

		#region ===== constructors =====

		/// <summary>Constructor of update activity.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected UpdateActivity()
			: base()
		{ }

		#endregion

		#region ===== methods =====

		/// <summary>Gets a <see cref="UpdatePackage"/> representing the update which was being applied.</summary>
		public virtual UpdatePackage UpdatePackage
		{
			get
			{
				return mUpdatePackage;
			}
		}

		/// <summary>Sets a <see cref="UpdatePackage"/> representing the update which was being applied.</summary>
		internal void SetUpdatePackage(UpdatePackage value)
		{
			mUpdatePackage = value;
		}

		/// <summary>Gets a <see cref="MicrosoftPatchInfo"/> representing the update which was being applied.</summary>
		public virtual MicrosoftPatchInfo MicrosoftPatchInfo
		{
			get
			{
				return mMicrosoftPatchInfo;
			}
		}

		/// <summary>Sets a <see cref="MicrosoftPatchInfo"/> representing the update which was being applied.</summary>
		internal void SetMicrosoftPatchInfo(MicrosoftPatchInfo value)
		{
			mMicrosoftPatchInfo = value;
		}

		/// <summary>
		/// Internal only, so it is not part of the public record of the activity.
		/// </summary>
		internal bool UserSolicited
		{
			get { return mUserSolicited; }
			set { mUserSolicited = value; }
		}

		#endregion
	}
}
