namespace Intuit.Jalrato.Esd.WinClient.Api.Updates {
  using System;
  using System.Windows.Forms;
  using System.ComponentModel;
  using System.Reflection;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
  using Intuit.Jalrato.Esd.Core.Specific.Logging;

  /// <summary>
  /// Displays a dialog that allows the user to select the update listening site and its subscribed component updates. 
  /// </summary>
  public class SetupDialog : BaseDialog {
    /// <summary>
    /// Hold a reference to the logger.
    /// </summary>
    private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Creates an instance of this class.
    /// </summary>
    /// <param name="applicationId">Identifies the application for which the update dialog is to be displayed.</param>
    /// <returns>Returns an instance of this class.</returns>
    internal static SetupDialog CreateInstance(string applicationId) {
      // This is the only way to get an instance. The private constructor supplies a
      // UXSetupDialogData, which the cast in UXSetupDialogData relies on.
      return new SetupDialog(applicationId);
    }

    /// <summary>
    /// Prevent instance creation inside other classes.
    /// </summary>
    /// <param name="applicationId">Identifies the application for which the update dialog is to be displayed.</param>
    // 
    // No need to protect this from being inherit, instance creation is controlled in the CreateInstance().
    // Additionally, by having it protected or public, it would show up in intellisense which is not needed.
    // 
    private SetupDialog(string applicationId) 
      : base(applicationId, null, false, new UXSetupDialogData()) {
    }

    /// <summary>
    /// A UXSetupDialogData instance.  Provides a more derived DialogData property (in BaseDialog). 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected UXSetupDialogData UXSetupDialogData {
      // The cast holds because the private constructor always passes a UXSetupDialogData, and
      // DialogData is set only in the base constructor.
      get { return (UXSetupDialogData) DialogData; }
    }

    /// <summary>
    /// Displays the dialog that allows the user to select the update listening site and component updates to subscribe to. 
    /// </summary>
    /// <param name="owner">Any object that implements IWin32Window that represents the top-level window
    /// that will own the modal dialog box. </param>
    /// <returns>DialogResult.OK or DialogResult.Cancel.</returns>
    public DialogResult ShowDialog(IWin32Window owner) { 
      // Like the other dialogs, it runs in-process without elevation. The result is the OK or
      // Cancel that the setup dialog wrote into DialogData. Non-API exceptions are wrapped in
      // GeneralException.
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
        DoShowDialog(UXDialogType.Setup, owner, false, false);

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

    /// <summary>
    /// Gets and/or sets the visibility of the shared downloads settings check box and change button of the setup dialog.
    /// </summary>
    /// <value>If false, the shared downloads settings check box and change button should be visible (default = false).</value>
    public bool SharedDownloadsSettingsHidden { 
      // Read straight through, with no logging or wrapping, unlike the setter.
      get { return UXSetupDialogData.SharedDownloadsSettingsHidden; }
      // Set it before ShowDialog so the dialog sees it. The value lives in the dialog data that
      // ShowDialog shares with the dialog.
      set { 
        // 
        // Pass to our UXDialogData...
        // 
        try { 
          //
          // Log the hit and method being called along with the
          // arguments that was supplied to us.
          // 
          #pragma warning disable 612, 618
          mLog.Method(MethodInfo.GetCurrentMethod(), value);
          #pragma warning restore 612, 618

          //
          // pass through...
          // 
          UXSetupDialogData.SharedDownloadsSettingsHidden = value;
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
}
