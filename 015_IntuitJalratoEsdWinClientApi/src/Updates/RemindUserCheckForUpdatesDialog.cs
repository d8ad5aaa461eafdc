namespace Intuit.Jalrato.Esd.WinClient.Api.Updates {
  using System;
  using System.Windows.Forms;
  using System.Reflection;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
  using Intuit.Jalrato.Esd.Core.Specific.Logging;

  /// <summary>
  /// Displays a dialog that reminds the user to check for updates that is set to be remind later.
  /// </summary>
  public class RemindUserCheckForUpdatesDialog : BaseDialog {
    /// <summary>
    /// Hold a reference to the logger.
    /// </summary>
    private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Creates an instance of this class.
    /// </summary>
    /// <param name="applicationId">Identifies the application for which the update dialog is to be displayed.</param>
    /// <returns>Returns an instance of this class.</returns>
    internal static RemindUserCheckForUpdatesDialog CreateInstance(string applicationId) {
      // This is the only way to get an instance, since the constructor is private. The base
      // constructor reads the application descriptor, so a lookup failure surfaces here as an API
      // exception.
      return new RemindUserCheckForUpdatesDialog(applicationId);
    }

    /// <summary>
    /// Prevent instance creation inside other classes.
    /// </summary>
    /// <param name="applicationId">Identifies the application for which the update dialog is to be displayed.</param>
    // 
    // No need to protect this from being inherit, instance creation is controlled in the CreateInstance().
    // Additionally, by having it protected or public, it would show up in intellisense which is not needed.
    // 
    private RemindUserCheckForUpdatesDialog(string applicationId) 
      : base(applicationId, null, false, new UXDialogData()) {
    }

    /// <summary>
    /// Displays the dialog that reminds the user to check for updates. 
    /// </summary>
    /// <param name="owner">Any object that implements IWin32Window that represents the top-level window
    /// that will own the modal dialog box. </param>
    /// <returns>DialogResult.Yes or DialogResult.No.</returns>
    public DialogResult ShowDialog(IWin32Window owner) { 
      // Runs in-process and without elevation. The answer is the one the dialog wrote into
      // DialogData. Non-API exceptions are wrapped in GeneralException; API exceptions are
      // rethrown unchanged.
      try { 
        //
        // Log the hit and method being called along with the
        // arguments that was supplied to us.
        // 
        #pragma warning disable 612, 618
        mLog.Method(MethodInfo.GetCurrentMethod(), owner);
        #pragma warning restore 612, 618

        //
        // Show the dialog...
        // 
        DoShowDialog(UXDialogType.RemindUserCheckForUpdates, owner, false, false);

        //
        // Return the result...
        // 
        return DialogData.DialogResult;     
      
      }
      catch (Exception e) { 
        //
        // Logs an error...
        // 
        mLog.Error(e);

        //
        // If we are not on an API exception, that means an exception occured before entering one
        // of the wrapper methods, convert it here...
        // 
        if (!(e is BaseException)) { 
          //
          // throw a new instance of this API exception...
          // 
          throw new GeneralException(e.Message, e);
        }

        //
        // Preserve the stack trace, no need to wrap the caught API exception
        // since it's already one of the API exceptions...
        // 
        throw;
      }
    }
  }
}
