namespace Intuit.Jalrato.Esd.WinClient.Api.Updates {
  using System;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
  using System.Reflection;
  using Intuit.Jalrato.Esd.Core.Specific.Logging;

  /// <summary>
  /// Represents the results of the <see cref="UpdateDialog"/> at the time it was
  /// closed. 
  /// </summary>
  [Serializable]
  public class UpdateDialogResult {
    /// <summary>
    /// Hold a reference to the logger.
    /// </summary>
    private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Determines whether the update dialog exits now.
    /// </summary>
    private bool mExitNow;

    /// <summary>
    /// Holds the update dialog result/status.
    /// </summary>
    private UpdateDialogStatus mStatus;

    /// <summary>
    /// Initializes a new instance of this class. 
    /// </summary>
    /// <param name="status">Indicate the status of the method.</param>
    /// <param name="exitNow">Indicate that the process must exit now.</param>
    internal UpdateDialogResult(UpdateDialogStatus status, bool exitNow) {
      // Fixed at construction, since there are no setters. [Serializable] makes the object pass by
      // value if it crosses a remoting or AppDomain boundary.
      mStatus = status;
      mExitNow = exitNow;
    }

    /// <summary>
    /// Gets status of the <see cref="UpdateDialog"/> when it was closed.
    /// </summary>
    public UpdateDialogStatus Status {
      get { 
        try { 
          return mStatus; 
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

    /// <summary>
    /// Gets whether the client process which spwan the dialog should exit without any delays. 
    /// </summary>
    public bool ExitNow {
      get { 
        try { 
          return mExitNow; 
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

    /// <summary>
    /// Used primarily for debugging.
    /// </summary>
    /// <returns>The current instance as string.</returns>
    public override string ToString() {
      try {
        // The status prints as its enum name and the flag as True or False, for example
        // ExitNow=True.
        return "Status='" + mStatus + "', ExitNow=" + mExitNow.ToString();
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
