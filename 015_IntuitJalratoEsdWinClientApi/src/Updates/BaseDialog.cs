namespace Intuit.Jalrato.Esd.WinClient.Api.Updates {
  using System;
  using System.Collections;
  using System.Globalization;
  using System.Configuration;
  using System.Windows.Forms;
  using System.Runtime.Remoting;
  using System.Runtime.Remoting.Channels;
  using System.Runtime.Remoting.Channels.Ipc;
  using System.Reflection;
  using System.Diagnostics;
  using System.IO;
  using System.Text;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
  using Intuit.Jalrato.Esd.WinClient.Api.Internal.UX;
  using Intuit.Jalrato.Esd.Client.Common.Utilities;
  using Intuit.Jalrato.Esd.Core.Specific.Logging;
  
  /// <summary>
  /// Provides the base to all the other dialogs.
  /// </summary>
  public abstract class BaseDialog {
    #region Private constants
    private const string ALSARIO_FILE_NAME = "AlsaRio.exe";
    private const string INTUIT_UPDATER_FILE_NAME = "AlsaRior.exe";
    #endregion Private constant
    #region Delegates ...

    /// <summary>
    /// Represents a method that will close the calling thread blocker form.
    /// </summary>
    private delegate void CloseCallingThreadBlockerFormCallback();
  
    #endregion Delegates

    #region Private/protected member variables ...

    /// <summary>
    /// Hold a reference to the server channel.
    /// </summary>
    private IpcChannel mServerChannel;
    
    /// <summary>
    /// Hold a reference to the logger.
    /// </summary>
    private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// A form that is used to block execution of the calling thread until the display/dialog
    /// is closed. This is to make the 2nd process act as a 1st process (calling thread)
    /// because the 2nd process/exe does not wait by default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected InvisibleForm mCallingThreadBlockerForm;

    /// <summary>
    /// A flag that indicates that the calling thread is blocked. 
    /// </summary>
    private bool mCallingThreadBlocked;
  
    #endregion Private/protected member variables ...

    /// <summary>
    /// Holds the dialog data.
    /// </summary>
    private UXDialogData mDialogData;

    /// <summary>
    /// Constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected BaseDialog(string applicationId, StringCollection componentIds, bool excludeApplication, UXDialogData dialogData) { 
      try {
        // Store our specialized UXDialogData...
        DialogData = dialogData; 

        //
        // Fill-up our UXDialogData...
        // 
        DialogData.ApplicationId = applicationId;
        DialogData.ComponentIds = componentIds;
        DialogData.ExcludeApplication = excludeApplication;

        // 
        // Get our application descriptor...
        // 
        ApplicationDescriptor appDesc = ApplicationDescriptor.FromDatabase(applicationId);
        DialogData.DisplayName = appDesc.DisplayName;
        DialogData.ShortDisplayName = appDesc.ShortDisplayName;
        DialogData.ReporterSettings = appDesc.ReporterSettings;
        DialogData.UXSettings = appDesc.UXSettings;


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
    /// Displays the dialog.
    /// </summary>
    /// <param name="dialogType">Type of dialog to be displayed - see the <see cref="UXDialogType"/> enum.</param>
    /// <param name="owner">Any object that implements IWin32Window that represents the top-level window
    /// that will own the modal dialog box. </param>
    /// <param name="useSecondProcess">if true, use a second process to run the update/setup dialogs.</param>
    /// <param name="requiresAdministrator">if true, start AlsaRio with "RUNAS" indicating that the user
    /// is requesting administrative privilages to proceed. </param>
    /// <returns>Exception if failure!</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected DialogResult DoShowDialog (UXDialogType dialogType, IWin32Window owner, bool useSecondProcess, bool requiresAdministrator) { 
      //
      // Check if there's an owner...
      // 
      if (owner != null) {
        // Store the handle of the owner...
        DialogData.OwnerHandle = owner.Handle;
      }

      //
      // Get our process ID...
      // 
      DialogData.ApplicationProcessId = Process.GetCurrentProcess().Id;

      // 
      // Get our update assembly full name (version, xcluture, and public key are required)...
      // 
      string updateAssemblyName = GetUpdateAssemblyFullName();

      //
      // Start the server...
      // 
      string serverUri = StartRemotingServer();

      //
      // Execute, optionally in a 2nd process...
      // 
      try {
        //
        // Execute AlsaRio.exe and pass to it the arguments needed to display UI...
        // 
        if (useSecondProcess) {
          return ExecuteAssemblyInSecondProcess(
            updateAssemblyName, 
            GetConfigurationFile(), 
            requiresAdministrator, 
            dialogType.ToString(), 
            serverUri, 
            UXProcessType.OutOfProcess.ToString(),
            DialogData.ApplicationId);   
        }
        else { 
          //
          // Execute in the same process as ours...
          // 
          return ExecuteAssemblyInSameProcess(
            updateAssemblyName, 
            dialogType.ToString(), 
            serverUri, 
            UXProcessType.InProcess.ToString(),
            DialogData.ApplicationId);
        }
      }
      finally {
        //
        // Stop the server...
        // 
        StopRemotingServer();
      }
    }

    /// <summary>
    /// Executes the specified assembly inside our process space.
    /// </summary>
    /// <param name="assemblyName">Assembly to load and execute.</param>
    /// <param name="args">an array containing the arguments to pass to the entry point.  Can be null if you don't want to pass in "passThroughArgs"-type arguments. </param>
    /// <returns>if successful, returns DialogResult.OK; otherwise, exception occurs.</returns>
    private DialogResult ExecuteAssemblyInSameProcess (string assemblyName, params string[] args) {  
      # pragma warning disable 612, 618

        //
        // Execute the update dialog, we use AppDomain.ExecuteAssembly because we cannot
        // reference the Update UI assembly and also add this setting 
        // "useLegacyV2RuntimeActivationPolicy" that only exist in .Net 3.5/CLR and not in .Net 4.0/CLR4.X...
        // 
        System.AppDomain.CurrentDomain.ExecuteAssemblyByName(assemblyName, args);

      # pragma warning restore 612, 618

      return DialogResult.OK;
    }

    /// <summary>
    /// Executes the specified assembly in a new process, which exit(0) when done.
    /// </summary>
    /// <param name="assemblyName">Assembly to load and execute.</param>
    /// <param name="configurationFile">Path to a .Net configuartion file (*.config).</param>
    /// <param name="requiresAdministrator">if true, indicate that the process need to be executed with elevated privilage.</param>
    /// <param name="args">an array containing the arguments to pass to the entry point.  Can be null if you don't want to pass in "passThroughArgs"-type arguments. </param>
    /// <returns>if successful, returns DialogResult.OK; otherwise, exception occurs.</returns>
    private DialogResult ExecuteAssemblyInSecondProcess (string assemblyName, string configurationFile, bool requiresAdministrator, params string[] args) {
      //
      // Hook-up the event so we know when to release our calling thread...
      // 
      DialogData.DialogResultChanged += OnDialogClosed;

      //
      // Build the executable path to AlsaRio.exe...
      // 
      ProcessStartInfo updateProcessStartInfo = new ProcessStartInfo();
      updateProcessStartInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "-command executeAssembly -assemblyName \"{0}\"", EscapeArgument(assemblyName));
      if (configurationFile != null && configurationFile.Length > 0) { 
        updateProcessStartInfo.Arguments += string.Format(CultureInfo.InvariantCulture, " -configurationFile \"{0}\"", EscapeArgument(configurationFile));
      }
      updateProcessStartInfo.Arguments += " -passThroughArgs";
      foreach (string arg in args) {
        updateProcessStartInfo.Arguments += string.Format(CultureInfo.InvariantCulture, " \"{0}\"", EscapeArgument(arg)); 
      } // for

      // 1) Attempt to use AlsaRior.exe...
      updateProcessStartInfo.FileName = Path.Combine(ClientDirectoryUtilities.GetUpdateServiceProgramFilesDirectory(), INTUIT_UPDATER_FILE_NAME);

      // 2) Fallback to AlsaRio.exe...
      if (!File.Exists(updateProcessStartInfo.FileName)) {
        mLog.Warning(updateProcessStartInfo.FileName + " is missing. Trying AlsaRio.exe.");
        updateProcessStartInfo.FileName = Path.Combine(ClientDirectoryUtilities.GetUpdateServiceProgramFilesDirectory(), ALSARIO_FILE_NAME);
      }  
      
      // 
      // Check if we need to run it with elevated priv.
      // 
      if (requiresAdministrator) { 
        // Hook this up so we get the right window to own the elevation prompt (in Vista)...
        if (DialogData.OwnerHandle != IntPtr.Zero) {
          // Set the property to parent the right window...
          updateProcessStartInfo.ErrorDialog = true;
          updateProcessStartInfo.ErrorDialogParentHandle = DialogData.OwnerHandle;
        }

        // Elevation...
        updateProcessStartInfo.Verb = "RUNAS";
      }

      // 
      // To allow the .Verb property above...
      // 
      updateProcessStartInfo.UseShellExecute = true;

      //
      // Prepare the blocker before the process starts so an early close is not missed...
      // 
      InvisibleForm blockerForm = new InvisibleForm();
      blockerForm.Text = DialogData.DisplayName + " - Updater";
      blockerForm.Load += delegate { lock (this) { if (!mCallingThreadBlocked) { blockerForm.Close(); } } };
      mCallingThreadBlockerForm = blockerForm;
      mCallingThreadBlocked = true;

      //
      // Execute AlsaRio.exe... 
      // 
      try {
        Process process = new Process();
        process.EnableRaisingEvents = true;
        process.Exited += OnDialogClosed;
        process.StartInfo = updateProcessStartInfo;
        process.Start();
      }
      catch (Win32Exception win32Exception) {
        //
        // If it's code = 1223, means that the UAC was cancelled, return DialogResult.Cancel...
        // 
        if (win32Exception.NativeErrorCode == 1223) {
          return DialogResult.Cancel;
        }

        //
        // Preserver the stack trace...
        // 
        throw;
      }

      //
      // Block the calling thread until the dialog is closed...
      // 
      if (DialogData.OwnerHandle != IntPtr.Zero) {
        return blockerForm.ShowDialog(new Win32Window(DialogData.OwnerHandle));
      } else {
        return blockerForm.ShowDialog();
      }
    }

    /// <summary>
    /// Escapes a value so that it stays a single argument when placed between double quotes on a command line.
    /// </summary>
    /// <param name="value">Value to escape.</param>
    /// <returns>The escaped value.</returns>
    private static string EscapeArgument(string value) {
      if (string.IsNullOrEmpty(value)) {
        return value;
      }

      StringBuilder escaped = new StringBuilder();
      int backslashes = 0;
      foreach (char ch in value) {
        if (ch == '\\') {
          backslashes++;
          continue;
        }
        escaped.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
        escaped.Append(ch);
        backslashes = 0;
      }
      escaped.Append('\\', backslashes * 2);
      return escaped.ToString();
    }

    /// <summary>
    /// Return the full path to the *.config file.
    /// </summary>
    /// <returns>Otherwise null if not found...</returns>
    private static string GetConfigurationFile () { 
      // Retrieve the path and filename of *.config file of a client API, note that
      // this does not work in an Installer project, so client of this client API 
      // cannot expect it to work in their Installer project...
      Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

      //
      // Check if the config file exist...
      // 
      if (config == null || config.FilePath == null) {
        return null;
      }

      //
      // Make sure the config file exist...
      // 
      if (!File.Exists(config.FilePath)) {
        return null;
      }

      // We have a valid config filename...
      return config.FilePath;            
    }    

    /// <summary>
    /// Gets or sets the dialog data which specifies how inputs are to be shown. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected UXDialogData DialogData { 
      get { return mDialogData; }
      private set { mDialogData = value; } 
    }

    /// <summary>
    /// Called when the dialog exit/close.
    /// </summary>
    /// <param name="sender"> .</param>
    /// <param name="e"></param>
    private void OnDialogClosed(object sender, EventArgs e) {
      try {
        //
        // Check if the caller thread is blocked...
        // 
        lock (this) {
          if (!mCallingThreadBlocked) { 
            return;
          }

          // 
          // Ok we are gonna release it so there's no longer a need to lock...
          // 
          mCallingThreadBlocked = false;
        }


        //
        // Calls the instance...
        // 
        if (!mCallingThreadBlockerForm.IsHandleCreated) {
            // Not shown yet; the form closes itself when it loads...
        }
        else if (mCallingThreadBlockerForm.InvokeRequired) {
            mCallingThreadBlockerForm.Invoke(new CloseCallingThreadBlockerFormCallback(mCallingThreadBlockerForm.Close));
        }
        else {
            mCallingThreadBlockerForm.Close();
        }


        //
        // Dispose the form we are using to block execution of the calling thread...
        // 
        mCallingThreadBlockerForm = null;
      }
      catch (Exception ex) { 
        mLog.Error("An error occurred while closing/disposing the invisible form.", ex);
        throw;
      }
    }

    /// <summary>
    /// Starts the IPC remoting server and makes the dialog data available through it.
    /// </summary>
    private string StartRemotingServer() {
      //
      // Create a IPC (Inter-Process Communication) channel...
      // 

      // Setup for the channel properties - IPC Channel...
      Hashtable portProperties = new Hashtable() ;
      portProperties[ "name" ] = ""; // No need to set...
      portProperties[ "portName" ] = Guid.NewGuid().ToString(); // Case sensitive and use Guid...
      portProperties["authorizedGroup"] = OSUtilities.GetLocalizedEveryoneAccountName();
      // Setup for the channel sinks - BinaryServerFormatterSinkProvider...
      BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
      provider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;


      // Create the IPC channel with the properties and sink: a full channel, client and server, because
      // under Mono an in-process dialog can't reach a server channel alone...
      mServerChannel = new IpcChannel(portProperties, null, provider);

      // Register that IPC server with the .Net remoting framework...
      ChannelServices.RegisterChannel(mServerChannel, false);

      //
      // Make our instance available for remotig...
      // 
      ObjRef objRef = RemotingServices.Marshal(DialogData);

      // Return the URI...
      return mServerChannel.GetUrlsForUri(objRef.URI)[0];
    }

    /// <summary>
    /// Stops the server without consuming too much resources...
    /// </summary>
    private void StopRemotingServer() {
      //
      // Disconnect our instance so we can be GC-ed...
      // 
      RemotingServices.Disconnect(DialogData);

      // Dispose the IPC channel...
      ChannelServices.UnregisterChannel(mServerChannel);
    }

    /// <summary>
    /// Initializes a <see cref="AssemblyName"/> instance for use with
    /// AlsaRio/AppLauncher.
    /// </summary>
    /// <returns>An instance of a <see cref="AssemblyName"/>.</returns>
    internal static string GetUpdateAssemblyFullName() { 
      //
      // Get our own assembly name instance...
      // 
      AssemblyName ourAssemblyName = Assembly.GetExecutingAssembly().GetName();

      // 
      // Make a clone...
      // 
      AssemblyName updateAssemblyName = (AssemblyName) ourAssemblyName.Clone();

      //
      // Replace the name with the actual update assembly name...
      // 
      updateAssemblyName.Name = UPDATE_ASSEMBLY_SIMPLE_NAME;

      // 
      // Return it...
      // 
      return updateAssemblyName.FullName; 
    }

    #region Private constants...

    /// <summary>
    /// Update UI assembly simple name.
    /// </summary>
    private const string UPDATE_ASSEMBLY_SIMPLE_NAME = "Intuit.Jalrato.Esd.WinClient.Application.Update";   

    #endregion Private constants
  }
}
