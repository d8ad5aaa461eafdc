namespace Intuit.Jalrato.Esd.WinClient.Api.Content {
  using System;
  using System.ComponentModel;
  
  /// <summary>
  /// Provides data for the <see cref="DeliveryPackageDownloadHandler.DownloadCompleted"/> event.  
  /// </summary>
  public class DeliveryPackageDownloadCompletedEventArgs : AsyncCompletedEventArgs {
    /// <summary>
    ///  Initializes a new instance that describes the error condition, the status of the operation, and the user state. 
    /// </summary>
    /// <param name="error"> An Exception.</param>
    /// <param name="canceled"> A Boolean.</param>
    internal DeliveryPackageDownloadCompletedEventArgs(Exception error, bool canceled)
        : base(error, canceled, null) {
    }
  
    /// <summary>
    /// User state.
    /// </summary>
    // 
    // This property has been marked EditorBrowsable(EditorBrowsableState.Never) because the base class AsyncCompletedEventArgs
    // has this property and mark it as such, we've hidden it in our derived class to remain compatible but to also
    // avoid that it be display in IntelliSense.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new object UserState {
      // Always null, like the base value, because the constructor passes null as user state.
      // Hiding it keeps reads through either type consistent.
      get { return null; }
    }
  }
}
