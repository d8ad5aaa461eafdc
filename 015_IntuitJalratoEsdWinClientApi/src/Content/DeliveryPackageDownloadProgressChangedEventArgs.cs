namespace Intuit.Jalrato.Esd.WinClient.Api.Content {
  using System.ComponentModel;
  using System;
  
  /// <summary>
  /// Provides data for the <see cref="DeliveryPackageDownloadHandler.DownloadProgressChanged"/> event.  
  /// </summary>
  public class DeliveryPackageDownloadProgressChangedEventArgs : ProgressChangedEventArgs {
    /// <summary>
    /// Stores the estimated time remaining for the current operation to complete.
    /// </summary>
    #region Private fields...

    private TimeSpan? mEstimatedTimeRemaining;
    
    /// <summary>
    /// Stores the description of what's happening.
    /// </summary>
    private string mDescription;
  
    #endregion Private fields

    /// <summary>
    /// Initializes a new instance that describes the progress percentage, progress description, and the estimated time remaining,
    /// </summary>
    /// <param name="percentage">Percentage of which tasks has been completed.</param>
    /// <param name="estimatedTimeRemaining">Estimated time remaining.</param>
    /// <param name="description">Description of the current task.</param>
    internal DeliveryPackageDownloadProgressChangedEventArgs(int percentage, TimeSpan? estimatedTimeRemaining, string description) : 
      base(percentage, null) {

      // Set our private field...
      mEstimatedTimeRemaining = estimatedTimeRemaining;

      // Set our member variable...
      mDescription = description;
    }

    /// <summary>
    /// Estimated time remaining for the current operation to complete.
    /// </summary>
    public TimeSpan? EstimatedTimeRemaining {
      // Null when no estimate was supplied. Callers should test HasValue before reading the time.
      get { return mEstimatedTimeRemaining; }
    }

    /// <summary>
    /// Description of what's happening.
    /// </summary>
    public string Description {
      // Stored exactly as given. It may be null or empty, since the constructor does not check it.
      get { return mDescription; }
    }

    /// <summary>
    /// User state.
    /// </summary>
    // 
    // This property has been marked EditorBrowsable(EditorBrowsableState.Never) because the base class ProgressChangedEventArgs
    // has this property and mark it as such, we've hidden it in our derived class to remain compatible but to also
    // avoid that it be display in IntelliSense.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new object UserState {
      // Always null, matching the base, because the constructor passes null as user state to
      // ProgressChangedEventArgs.
      get { return null; }
    }
  }
}
