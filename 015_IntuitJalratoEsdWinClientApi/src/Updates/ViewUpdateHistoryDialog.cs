using System;
using System.Reflection;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Internal;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates
{
	/// <summary>Represents an update history form.</summary>
	public class ViewUpdateHistoryDialog : BaseDialog
	{
		#region ===== static members =====

		/// <summary>Log object.</summary> 
		private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

		#region Factory methods

		/// <summary>Creates a view update history dialog.</summary>
		internal static ViewUpdateHistoryDialog CreateInstance(string applicationId)
		{
			// The constructor is private, so this internal factory is the only way to create the
			// dialog, and UpdateManagerUX calls it.
			return new ViewUpdateHistoryDialog(applicationId);
		}

		#endregion

		#endregion

		#region ===== constructors =====

		/// <summary>Update history dialog constructor.</summary>
		/// <param name="applicationId">Application ID.</param>
		private ViewUpdateHistoryDialog(string applicationId)
			: base(applicationId, null, false, new UXDialogData())
		{ }

		#endregion

		#region ===== methods =====

		/// <summary>Shows the update history form.</summary>
		/// <param name="owner">Any object that implements <see cref="IWin32Window"/> that represents the top-level window that will own the modal dialog box.</param>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowDialog(IWin32Window owner)
		{
			try
			{
				mLog.Method(MethodBase.GetCurrentMethod(), new object[] { owner });

				// this action is not cancellable, thus no cancelButton
				DoShowDialog(UXDialogType.ViewUpdateHistory, owner, false, false);

				// The result is read from the dialog data that DoShowDialog fills in, not from a
				// return value.
				return DialogData.DialogResult;
			}
			catch (Exception e)
			{
				mLog.Error(e);
				if (!(e is BaseException))
				{
					throw new GeneralException(e.Message, e);
				}
				else
				{
					throw;
				}
			}
		}
		#endregion
	}
}
