/*
 * Wraps an installable package's install with download, progress, pause and resume, cancellation,
 * restart handling and activity logging. DownloadPreInstallationFiles fetches the per-locale
 * release-notes and EULA files before installing. It tries HttpClient first when the internet hint
 * is set, and uses the foreground download when the hint is not set or after an HttpClient
 * failure. DoInstall registers pause, resume and cancel callbacks on the provider, forwards its
 * progress and files-in-use events, and times the install to update a stored running average of
 * bytes per second. It then records the outcome through DataAccessor and raises InstallCompleted,
 * except when cancel was already requested before it started. That stored average, or a fixed
 * per-domain rate before any install is recorded, drives CalculateTimeEstimate, and processes
 * closed through the Restart Manager stay closed until RestartApplications restarts them.
 */
using System;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific;
using Intuit.Jalrato.Esd.Core.Specific.RestartManager;
using Intuit.Jalrato.Esd.Core.Specific.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Content;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Core.Portable;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Exceptions;
using Intuit.Jalrato.Esd.Core.Portable.Logging;
using Intuit.Jalrato.Map.Features.Reporter;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
	/// <summary>
	/// Combines the shared install flow in DoInstall with the EULA and release-notes members
	/// exposed for UI; the two abstract members are left to each subclass.
	/// </summary>
	public abstract class Installer: DeliveryPackage, IInstallerInfo, IInstaller
	{
		/// <summary>
		/// Created by ShutdownApplications and kept open so the closed processes are not restarted
		/// early; RestartApplications restarts them and ends the session.
		/// </summary>
		private RestartManagerSession mRestartManagerSession;
		/// <summary>
		/// Signaled while paused: PauseAsync sets it, ResumeAsync resets it, and
		/// SetPauseAndResumeHandlers checks it to replay a pause that arrived before the provider's
		/// handlers were registered.
		/// </summary>
		private ManualResetEvent mPauseCurrentAction = new ManualResetEvent( false );
		/// <summary>
		/// Guards the pause event and both handler fields together so a pause or resume cannot
		/// interleave with handler registration.
		/// </summary>
		private object mPauseSyncRoot = new object();
		private bool mUseApplicableContentOnly;
		/// <summary>
		/// Provider callbacks registered by DoInstall; while they are null, PauseAsync and
		/// ResumeAsync only change the event.
		/// </summary>
		private GenericEventHandler OnPauseAsync;
		private GenericEventHandler OnResumeAsync;

		protected Installer()
		{
		}

		public abstract TimeSpan? CalculateTimeEstimate();

		public abstract void Install( bool userSolicited, IWin32Window ownerWindow, out bool userCanceled );

		public virtual bool IsAdministratorRequiredToInstall
		{
			get { return false; }
		}

		internal virtual bool FallbackMode
		{
			get { return false; }
		}

		internal virtual int ? FallbackTrigger
		{
			get { return null; }
		}

		static ApiLogger mLog = ApiLogger.GetInstance( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Builds one FileGroup per release-notes locale and then one per EULA locale, each mapped
		/// to its own localized subdirectory, and downloads them with a FileManager whose progress
		/// is republished as DownloadPreInstallationFilesProgressChanged.
		/// </summary>
		internal virtual void DownloadPreInstallationFiles( bool userSolicited, bool internetIsAvailableHint, out bool userCanceled )
		{
			var appSettings = ConfigurationManager.GetSettings( ApplicationId );

			var fileGroups = new List< FileGroup >();

			foreach ( var l in InstallerInfo.ReleaseNotes )
			{
				var cultureSubdirectory = GetLocalizedSubdirectory( "N", l.Locale ); // N stands for release notes
				fileGroups.Add( new FileGroup( cultureSubdirectory, l.FileContent ) );
			}
			foreach ( var l in InstallerInfo.EndUserLicenseAgreement )
			{
				var cultureSubdirectory = GetLocalizedSubdirectory( "E", l.Locale ); // E stands for EULA
				fileGroups.Add( new FileGroup( cultureSubdirectory, l.FileContent ) );
			}

			var fileManager = new FileManager( this.ApplicationId, fileGroups );
			fileManager.DownloadProgressChanged += delegate( object sender, DownloadContentProgressChangedEventArgs args )
				{
					OnDownloadPreInstallationFilesChangedEvent( args.ProgressPercentage, args.EstimatedTimeRemaining );
				};

			// A false return is treated as a cancel already requested, so nothing is downloaded
			// and userCanceled is reported as true.
			if (!SetOnCancelAsync( fileManager.CancelAsync ))
			{
				mLog.Info( "Canceling download" );
				userCanceled = true;
				return;
			}

			var downloadStartTime = DateTime.Now;
			try
			{
				DownloadPreInstallationFiles( fileManager, internetIsAvailableHint, out userCanceled );
			}
			catch ( DownloadException ex )
			{
				// Download failures are recorded with the transfer details the DownloadException
				// carries, such as error code, bytes transferred and remote and local names,
				// before being rethrown.
				DataAccessor.LogDownloadActivity(
					this,
					downloadStartTime,
					DateTime.Now,
					ex.ErrorCode,
					ex,
					ex.Message,
					ex.StackTrace,
					ex.BytesTransferred,
					ex.RemoteName,
					ex.LocalName,
					userSolicited,
					appSettings.IsMetricsSender
				);
				throw;
			}
			catch ( Exception ex )
			{
				// Any other failure is recorded with no error code, zero bytes and no file names,
				// then rethrown.
				DataAccessor.LogDownloadActivity(
					this,
					downloadStartTime,
					DateTime.Now,
					null,
					ex,
					ex.Message,
					ex.StackTrace,
					0,
					null,
					null,
					userSolicited,
					appSettings.IsMetricsSender
				);
				throw;
			}
			finally
			{
				// Clears the cancel callback on every exit path so a later cancel does not reach
				// this finished FileManager.
				SetOnCancelAsync( null );
			}
		}

		/// <summary>
		/// With the internet hint set, the HttpClient download is tried first and any exception
		/// from it falls through to the label below. Without the hint, the HttpClient attempt is
		/// skipped entirely. A failure of the foreground download is logged and propagates.
		/// </summary>
		void DownloadPreInstallationFiles( FileManager fileManager, bool internetIsAvailableHint, out bool userCanceled )
		{
			if (internetIsAvailableHint)
			{
				try
				{
					fileManager.DownloadFileGroupsUsingHttpClient( out userCanceled );
				}
				catch ( Exception ex )
				{
					mLog.Error("Error downloading using HttpClient", ex);
					goto downloadInBackground;
				}
				// Reached only when the HttpClient download completed without throwing;
				// userCanceled is whatever that download reported.
				return;
			}

			downloadInBackground:
			try
			{
				// Files go to the application's existing persistent store directory.
				var persistentStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory( ApplicationId );
				fileManager.DownloadContentInForeground( persistentStoreDirectory, DetermineDemoteOnCancel(), out userCanceled );
			}
			catch ( Exception ex )
			{
				mLog.Error("Error downloading using DownloadContentInForeground", ex);
				throw;
			}
		}

		internal event EventHandler< DownloadContentProgressChangedEventArgs > DownloadPreInstallationFilesProgressChanged;

		protected virtual void OnDownloadPreInstallationFilesChangedEvent( int progressPercentage, TimeSpan? estimatedTimeRemaining )
		{
			// Copying the delegate to a local before the null check keeps a concurrent unsubscribe
			// from nulling it between the check and the call.
			EventHandler< DownloadContentProgressChangedEventArgs > handler = DownloadPreInstallationFilesProgressChanged;
			if ( handler != null )
				handler( this, new DownloadContentProgressChangedEventArgs( progressPercentage, estimatedTimeRemaining ) );
		}

		public virtual RequiresComputerRestart DetermineRequiresComputerRestart
		{
			get // does NOT return null - initializes to Maybe (non-null).
			{
				IInstallerInfo self = this;

				if ( self != null )
					return self.RequiresComputerRestart;

				return RequiresComputerRestart.Maybe;
			}
		}

		/// <summary>
		/// Returns a fixed rate for the DALVEVIK and POS domains and the stored average rate for
		/// any other domain; CalculateTimeEstimate calls it only while the recorded install count
		/// is zero.
		/// </summary>
		protected internal double GetDomainSpecificBytesPerSecond( string domain, SettingsDataAccessor accessor )
		{
			double bytesPerSec = 0.0;

			switch ( domain )
			{
				case "DALVEVIK":
					bytesPerSec = 36000;
					break;
				case "POS":
					bytesPerSec = 100000;
					break;
				default:
					bytesPerSec = accessor.GetInstallRate_BytesPerSec();
					break;
			}

			return bytesPerSec;
		}

		protected internal TimeSpan CalculateTimeEstimate( double totalByteCount )
		{
			var accessor = new SettingsDataAccessor();
			double bytesPerSec = 0.0;
			// The domain-specific rate applies only until the first install is recorded; after
			// that, the running average written by UpdateAverageInstallRate is used for every
			// domain.
			int installCount = accessor.GetInstallCount();
			if (installCount == 0)
			{
				bytesPerSec = GetDomainSpecificBytesPerSecond( this.Domain, accessor );
			}
			else
			{
				bytesPerSec = accessor.GetInstallRate_BytesPerSec();
			}

			// Capped at 300 s (5 minutes). With no recorded installs, 3,600,000 bytes at the DALVEVIK
			// rate of 36,000 B/s gives 100 s, and 50,000,000 bytes at the POS rate of 100,000 B/s
			// gives 500 s, which becomes 300. A zero rate with a positive byte count gives
			// infinity, which is also capped.
			double totalSeconds = totalByteCount / bytesPerSec;

			// Negative results, from a negative byte count or rate, are also replaced by the
			// 300-second cap.
			if ( totalSeconds > 300.0 || totalSeconds < 0 ) // 300 seconds = 5 minutes
				totalSeconds = 300.0;

			var estimatedTime = TimeSpan.FromSeconds( totalSeconds );

			mLog.Debug( $"Estimating Install to take {estimatedTime.TotalSeconds} seconds");

			return estimatedTime;
		}

		/// <summary>
		/// Folds one measured install into a stored running mean of bytes per second and increments
		/// the stored install count. Zero elapsed time or zero bytes leave the stored values
		/// untouched. Any storage failure is logged and swallowed so it cannot fail the install.
		/// </summary>
		static protected void UpdateAverageInstallRate( double totalByteCount, TimeSpan elapsedTime )
		{
			try
			{
				if ( elapsedTime.TotalSeconds > 0.0 && totalByteCount > 0.0 )
				{
					// dont track stats for small downloads
					if (totalByteCount < 100000.0)
					{
						mLog.Debug( $"Skipping setting install rate as total bytes ({totalByteCount}) < 100,000" );
						return;
					}

					double bytesPerSec = totalByteCount/elapsedTime.TotalSeconds;

					// dont include low speeds in stats
					if (bytesPerSec < 10000.0)
					{
						mLog.Debug( $"Skipping setting install rate as bytes/second ({bytesPerSec}) < 10,000" );
						return; 
					}

					var accessor = new SettingsDataAccessor();

					int iterationCount = accessor.GetInstallCount();

					if ( iterationCount > 0 )
					{
						// Weighted so each install counts equally: a stored 50,000 B/s over 3
						// installs plus a new 90,000 B/s gives (150,000 + 90,000) / 4 = 60,000
						// B/s, and the count becomes 4.
						bytesPerSec = ( accessor.GetInstallRate_BytesPerSec() * iterationCount + bytesPerSec ) / ( iterationCount + 1 );
						iterationCount++;
					}
					else
					{
						// The first recorded install stores its own rate as the average.
						iterationCount = 1;
					}
					mLog.Debug( $"Setting install rate to {bytesPerSec} bytes/second");

					accessor.SetInstallRate_BytesPerSec( bytesPerSec );
					accessor.SetInstallCount( iterationCount );
				}
			}
			catch ( Exception ex )
			{
				mLog.Error( "Failed to set average install rate", ex );
			}
		}

		/// <summary>
		/// Runs one install through the provider and reports the outcome three ways: the
		/// userCanceled out value, an activity record through DataAccessor, and the
		/// InstallCompleted event. Exceptions are recorded, reported through InstallCompleted and
		/// then rethrown.
		/// </summary>
		internal void DoInstall( IInstallProvider provider, bool userSolicited, IWin32Window ownerWindow, out bool userCanceled )
		{
			userCanceled = false;
			var requiredRestartType = RestartTypeInternal.Unspecified;
			
			var appSettings = ConfigurationManager.GetSettings( ApplicationId );

			var startTime = DateTime.Now;
			// Captured before the install so the retryable flag passed to InstallCompleted is true
			// only when FallbackMode switched from false to true during this install.
			var isFallbackMode = FallbackMode;

			try
			{
				// Install logging is enabled only for this install and switched off again in the
				// inner finally, even when the install throws.
				var installLoggingMode = ShouldEnableVerboseLogging();
				if ( installLoggingMode != InstallLoggingMode.None )
				{
					String verboseLogFile = GetVerboseLogFile();
					provider.EnableInstallLogging( installLoggingMode, verboseLogFile );
				}

				IntPtr ownerWindowHandle = IntPtr.Zero;
				if ( ownerWindow != null )
					ownerWindowHandle = ownerWindow.Handle;

				// Registered before the cancel callback; if a pause was already requested, the
				// provider's pause handler runs right away.
				SetPauseAndResumeHandlers( provider.PauseAsync, provider.ResumeAsync );

				// A false return means cancel was already requested. The return still passes
				// through the outer finally, which clears the cancel callback, but it skips both
				// the activity record and InstallCompleted.
				if (!SetOnCancelAsync( provider.CancelAsync ))
				{
					mLog.Info( "Canceling install" );
					userCanceled = true;
					return;
				}

				// Install progress carries no time estimate and is always marked cancelable.
				provider.ProgressChanged += delegate( object sender, Core.Specific.Installation.InstallProgressChangedEventArgs args )
					{
						OnInstallProgressChangedEvent( args.ProgressPercentage, new TimeSpan(), args.Description, true, args.WaitingForInstallerService );
					};
				// Processes holding files are closed through the Restart Manager and the restart
				// type becomes FilesInUse; that is the recorded value unless the install then
				// returns success.
				provider.FilesInUseDetected += delegate( object sender, FilesInUseDetectedEventArgs args )
					{
						ShutdownApplications( args.Processes );
						requiredRestartType = RestartTypeInternal.FilesInUse;
					};

				try
				{
					long sizeInBytes = InstallableContentSizeInBytes;
					bool installSuccessfully = false;

					Stopwatch sw = new Stopwatch();
					sw.Start();

					// Timing covers only the provider's Install call. The rate is updated whenever
					// that call returns, whether it succeeded, failed or was canceled, but not
					// when it throws.
					installSuccessfully = provider.Install( ownerWindowHandle, out userCanceled );

					sw.Stop();

					UpdateAverageInstallRate( sizeInBytes, sw.Elapsed );

					// calling another overload in Install() for basic installs can detect a required reboot in some cases
					if ( installSuccessfully )
					{
						requiredRestartType = RestartTypeInternal.Required;
					}

				}
				catch ( InvalidSignatureException ex )
				{
					mLog.Error( "Failed to install due to Invalid Signature Exception", ex );
					// Removes the file whose signature failed before the exception reaches the
					// outer catch, where it is recorded and reported.
					TryDelete( ex.FileName );
					throw;
				}
				finally
				{
					if ( installLoggingMode != InstallLoggingMode.None )
						provider.EnableInstallLogging( InstallLoggingMode.None, null );
				}
				// A completed, uncanceled install is recorded with result code 0; a cancel is not
				// recorded on this path.
				if (!userCanceled)
				{
					DataAccessor.LogInstallActivity( this, startTime, DateTime.Now, 0, error: null, errorMessage: null, errorDetails: null, requiredRestartType: requiredRestartType.FromRestartTypeInternal(), acknowledgedByUser: false, userSolicited: userSolicited, fallbackMode: this.FallbackMode, fallbackTrigger: this.FallbackTrigger, isMetricsSender: appSettings.IsMetricsSender );
				}
			}
			catch ( Exception ex )
			{
				try
				{
					int? errorCode = null;
					// Exceptions implementing IReportErrorOverride supply their own error code;
					// any other exception is recorded with a null code.
					var errorOverride = ex as IReportErrorOverride;
					if ( errorOverride != null )
					{
						 errorCode = errorOverride.ErrorCode;
					}

					// Provide as much info about this event as possible, including null values if necessary and always attempt to log activity without regard for the config
					DataAccessor.LogInstallActivity( this, startTime, DateTime.Now, errorCode, ex, ex.Message, ex.ToString(), requiredRestartType.FromRestartTypeInternal(), false, userSolicited, fallbackMode: this.FallbackMode, fallbackTrigger: this.FallbackTrigger, isMetricsSender: appSettings.IsMetricsSender);	//do not log cancel as an error, and always log the event for metrics
				}
				catch ( Exception e )
				{
					// A failure to record the activity is logged and swallowed so the original
					// exception is still the one reported and rethrown.
					mLog.Error( "Failed to log install activity", e );
				}

				OnInstallCompletedEvent( ex, userCanceled, requiredRestartType.FromRestartTypeInternal(), !isFallbackMode && this.FallbackMode);
				throw;
			}
			finally
			{
				//remove this cancel callback since we are done installing
				SetOnCancelAsync( null );
			}

			// Reached after a normal or canceled install; a canceled one is reported with no
			// exception and canceled set.
			OnInstallCompletedEvent( null, userCanceled, requiredRestartType.FromRestartTypeInternal(), !isFallbackMode && this.FallbackMode );
		}

		private string mInstallCommandLine = "";

		public string InstallCommandLine { get { return mInstallCommandLine; } internal set { mInstallCommandLine = value; } }

		private bool mAllowCancelation = true;

		public bool AllowCancelation
		{
			get { return mAllowCancelation; }
			set { mAllowCancelation = value; }
		}

		public event EventHandler< Api.Updates.Advanced.InstallProgressChangedEventArgs > ProgressChanged;

		public event EventHandler< InstallCompletedEventArgs > InstallCompleted;

		/// <summary>
		/// allowCancelation and waitingForInstallerService default to false for callers that omit
		/// them; DoInstall passes true and the provider's own flag.
		/// </summary>
		protected virtual void OnInstallProgressChangedEvent( int progressPercentage, TimeSpan estimatedTimeRemaining, string currentTaskDescription, bool allowCancelation = false, bool waitingForInstallerService = false )
		{
			EventHandler< Api.Updates.Advanced.InstallProgressChangedEventArgs > handler = ProgressChanged;
			if ( handler != null )
			{
				var eventArgs = new Api.Updates.Advanced.InstallProgressChangedEventArgs( progressPercentage, estimatedTimeRemaining, currentTaskDescription, allowCancelation, waitingForInstallerService );
				handler( this, eventArgs );
			}
		}

		protected virtual void OnInstallCompletedEvent( Exception ex, bool canceled, RestartType requiredRestartType, bool retryable )
		{
			EventHandler< InstallCompletedEventArgs > handler = InstallCompleted;
			if ( handler != null )
				handler( this, new InstallCompletedEventArgs( ex, canceled, requiredRestartType, retryable ) );
		}

		//see: http://msdn.microsoft.com/en-us/library/aa373707.aspx#restart
		protected void ShutdownApplications( Collection< Process > processes )
		{
			try
			{
				// Only one Restart Manager session is allowed per instance. A second call throws
				// here, but the catch below logs every exception, so the caller sees only a log
				// entry; failures while registering or shutting down processes are handled the
				// same way.
				if ( mRestartManagerSession != null )
					throw new InvalidOperationException( "Method can only be called once." );

				mRestartManagerSession = RestartManagerSession.CreateInstance();

				mRestartManagerSession.RegisterProcesses( processes );

				mRestartManagerSession.ShutdownProcesses();

				// Don't call EndSession here. Calling RmEndSession here frees the mRestartManagerSessionHandle handle. 
				// This triggers the application being restarted that we just shut down which makes it appear the application is never closed.
				// This is a problem if the user decided to cancel the install after we shutdown the application.
				// We leave it to the caller to GetSessionHandle() and EndSession() frees the session handle.
				// We will look to see if the session handle is valid and call EndSession to handle any error conditions.
			}
			catch ( Exception ex )
			{
				mLog.Error( ex );
			}
		}

		/// <summary>
		/// Returns true when nothing was shut down. Otherwise it returns the result of
		/// RestartProcesses, or false on an exception, and EndSession runs in the finally block
		/// either way to release the session handle.
		/// </summary>
		internal virtual bool RestartApplications()
		{
			if ( mRestartManagerSession == null )
				return true;

			try
			{
				// Restarts all the applications and also calls EndSession to release the session handle.
				// Doesn't throw an exception.
				return mRestartManagerSession.RestartProcesses();
			}
			catch ( Exception ex )
			{
				mLog.Error( ex );
				return false;
			}
			finally
			{
				mRestartManagerSession.EndSession();
			}
		}

		internal static void TryDelete( string fileName )
		{
			try
			{
				// Any exception from File.Delete is logged rather than thrown, so cleanup never
				// replaces the exception the caller is handling.
				File.Delete( fileName );
			}
			catch ( Exception ex )
			{
				mLog.Error( "Error deleting " + fileName, ex );
			}
		}

		/// <summary>
		/// A logging mode set in the application settings always wins. Otherwise verbose logging is
		/// turned on when this package's latest recorded install has a null or non-zero result
		/// code, so a retry after a failure is logged in detail. With no recorded install, logging
		/// stays off.
		/// </summary>
		protected InstallLoggingMode ShouldEnableVerboseLogging()
		{
			var appSettings = ConfigurationManager.GetSettings( ApplicationId );
			if ( appSettings.InstallLoggingMode != InstallLoggingMode.None )
				return appSettings.InstallLoggingMode;
			
			var latestActivity = GetLatestActivity();
			if ( latestActivity == null )
				return InstallLoggingMode.None;

			if ( latestActivity.ResultCode == null || latestActivity.ResultCode != 0 )
				return InstallLoggingMode.Verbose;

			return InstallLoggingMode.None;
		}

		protected InstallUpdateActivity GetLatestActivity()
		{
			// Picks the activity with the latest EndDateTime, keeping the earlier list entry on
			// ties. The as-cast yields null when that entry is not an InstallUpdateActivity, which
			// ShouldEnableVerboseLogging treats like having no history.
			var activities = DataAccessor.GetInstallActivitiesForPackage( this );
			if ( activities.Count == 0 )
				return null;

			var latest = activities[ 0 ];
			for ( int i = 1; i < activities.Count; i++ )
			{
				var next = activities[i];
				if ( next.EndDateTime > latest.EndDateTime )
					latest = next;
			}
			return latest as InstallUpdateActivity;
		}

		/// <summary>
		/// Builds a path under an MSI folder in the client log directory, named from InternalName,
		/// MajorVersion.MinorVersion and a local yyyyMMddHHmmss timestamp, such as Foo_2.5_
		/// followed by the timestamp and .wil. It creates the folder when missing, and the
		/// invariant culture keeps the timestamp digits the same in every locale.
		/// </summary>
		internal String GetVerboseLogFile()
		{
			string logFileDirectory = ClientDirectoryUtilities.GetLogFileDirectory();
			string verboseLogDirectory = Path.Combine( logFileDirectory, "MSI" );

			string dateFormat = "yyyyMMddHHmmss";
			var date = DateTime.Now;
			string dateString = date.ToString( dateFormat, CultureInfo.InvariantCulture );
			string fileName = InternalName + "_" + MajorVersion + "." + MinorVersion + "_" + dateString + ".wil"; // wil-file extension for "Windows Install Log"

			string logFile = Path.Combine( verboseLogDirectory, fileName );
			string parentDirectory = Path.GetDirectoryName( logFile );

			DirectoryUtilities.CreateDirectoryIfMissing( parentDirectory, true );

			return logFile;
		}

		internal bool UseApplicableContentOnly { get { return mUseApplicableContentOnly; } set { mUseApplicableContentOnly = value; } }

		/// <summary>
		/// Pausing before DoInstall registers the provider only sets the event; the pause is then
		/// replayed to the provider when SetPauseAndResumeHandlers runs.
		/// </summary>
		public void PauseAsync()
		{
			// set the event before calling the provider handler. waiting threads can then proceed without delay.
            lock (mPauseSyncRoot)
            {
                mPauseCurrentAction.Set();
                if (OnPauseAsync != null)
                    OnPauseAsync();
            }
		}

		/// <summary>
		/// A resume before registration only resets the event, which cancels any pending pause
		/// replay.
		/// </summary>
		public void ResumeAsync()
		{
			// reset the event before calling the provider handler. waiting threads can then proceed without delay.
            lock (mPauseSyncRoot) {
                mPauseCurrentAction.Reset();
                if (OnResumeAsync != null)
                    OnResumeAsync();
            }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		protected void SetPauseAndResumeHandlers( GenericEventHandler pauseHandler, GenericEventHandler resumeHandler )
		{
            // synchronize installer and api thread on same lock object, ensuring pause/resume are in sync.
            lock (mPauseSyncRoot)
            {
                // Both handlers are replaced before the event is checked with a zero timeout, so a
                // pending pause reaches the new provider exactly once at registration.
                OnPauseAsync = pauseHandler;
                OnResumeAsync = resumeHandler;

                // trigger pauseHandler immediately if pause was already invoked (in case existing state != desired state)
                if (mPauseCurrentAction.WaitOne( 0 , true))
                    pauseHandler();
            }
		}

		/// <summary>
		/// The setter rejects a null object, an empty RequiresComputerRestart string and null
		/// Summary, EULA or release-notes arrays before storing the value. The EULA and
		/// release-notes members below rely on those checks and need this property set before they
		/// are read.
		/// </summary>
		internal InstallerInfoData InstallerInfo
		{
			get { return mInstallerInfo; }
			set
			{
				ParamValidator.CheckIsNotNull( value, "InstallerInfo" );
				ParamValidator.CheckIsNotNullOrEmptyString( value.RequiresComputerRestart, "RequiresComputerRestart" );
				ParamValidator.CheckIsNotNull( value.Summary, "Summary" );
				ParamValidator.CheckIsNotNull( value.EndUserLicenseAgreement, "EndUserLicenseAgreement" );
				ParamValidator.CheckIsNotNull( value.ReleaseNotes, "ReleaseNotes" );

				mInstallerInfo = value;

				// Set base Summary, which is english
				LocalizedSummary = value.Summary;
			}
		}

		private InstallerInfoData mInstallerInfo;

		//for UI
		public Boolean HasEndUserLicenseAgreement { get { return mInstallerInfo.EndUserLicenseAgreement.Length > 0; } }

		/// <summary>
		/// Null when there are no EULA locales; otherwise GetEndUserLicenseAgreement picks the
		/// entry. Any exception that is not a BaseException is logged and wrapped in
		/// GeneralException, the same pattern every EULA and release-notes member below follows.
		/// </summary>
		public Uri EndUserLicenseAgreement
		{
			get
			{
				try
				{
					if (mInstallerInfo.EndUserLicenseAgreement.Length == 0)
						return null;

					return GetEndUserLicenseAgreement(mInstallerInfo.EndUserLicenseAgreement);
				}
				catch(Exception ex)
				{
					mLog.Error( ex );
					if ( !( ex is BaseException ) )
						throw new GeneralException( ex.Message, ex );
					throw;
				}
			}
		}

		public void AcceptEndUserLicenseAgreement()
		{
			try
			{
				mLog.Method( MethodBase.GetCurrentMethod() );
				// Accepting and declining both write the same stored declined flag for this
				// package: false here and true in the method below.
				DataAccessor.SetEndUserLicenseAgreementDeclined( this, false );
			}
			catch ( Exception ex )
			{
				mLog.Error( ex );
				if ( !( ex is BaseException ) )
					throw new GeneralException( ex.Message, ex );
				throw;
			}
		}

		public void DeclineEndUserLicenseAgreement()
		{
			try
			{
				mLog.Method( MethodBase.GetCurrentMethod() );
				DataAccessor.SetEndUserLicenseAgreementDeclined( this, true );
			}
			catch ( Exception ex )
			{
				mLog.Error( ex );
				if ( !( ex is BaseException ) )
					throw new GeneralException( ex.Message, ex );
				throw;
			}
		}

		public Boolean IsEndUserLicenseAgreementDeclined
		{
			get
			{
				try
				{
					mLog.Method( MethodBase.GetCurrentMethod() );
					return DataAccessor.IsEndUserLicenseAgreementDeclined( this );
				}
				catch ( Exception ex )
				{
					mLog.Error( ex );
					if ( !( ex is BaseException ) )
						throw new GeneralException( ex.Message, ex );
					throw;
				}
			}
		}

		//for UI
		public Boolean HasReleaseNotes
		{
			get
			{
				try
				{
					mLog.Method( MethodBase.GetCurrentMethod() );
					return mInstallerInfo.ReleaseNotes.Length > 0;
				}
				catch ( Exception ex )
				{
					mLog.Error( ex );
					if ( !( ex is BaseException ) )
						throw new GeneralException( ex.Message, ex );
					throw;
				}
			}
		}

		public Uri ReleaseNotes
		{
			get
			{
				try
				{
					mLog.Method( MethodBase.GetCurrentMethod() );

					if ( mInstallerInfo.ReleaseNotes.Length == 0 )
						return null;

					// The chosen locale's MainFile is looked up inside the same release-notes
					// subdirectory that DownloadPreInstallationFiles maps that locale to.
					var releaseNote = GetLocalizedReleaseNotes( mInstallerInfo.ReleaseNotes );

					var cultureSubdirectory = GetLocalizedSubdirectory( "N", releaseNote.Locale ); // N stands for release notes
					string releaseNotesPath = Combine( cultureSubdirectory, releaseNote.MainFile );

					// Some things don't actually have release notes so just return null.
					if ( File.Exists( releaseNotesPath ) )
	                {
						return GetReleaseNotesUri( releaseNotesPath );
					}

					return null;
				}
				catch ( Exception ex )
				{
					mLog.Error( ex );
					if ( !( ex is BaseException ) )
						throw new GeneralException( ex.Message, ex );
					throw;
				}
			}
		}

		/// <summary>
		/// A .txt main file holding exactly one line that is a well-formed absolute URI is treated
		/// as a link and returned as that URI, with a warning when its scheme is not https. Any
		/// other file, or a read or parse failure, yields a URI for the file path itself.
		/// </summary>
		private static Uri GetReleaseNotesUri( string releaseNotesPath )
		{
			try
			{
				if ( Path.GetExtension( releaseNotesPath ).ToLowerInvariant() == ".txt" )
				{
					var lines = File.ReadAllLines( releaseNotesPath );
					if ( lines.Length == 1 )
					{
						var urlText = lines[ 0 ].Trim();
                        // must always generate a valid Uri, else return file path below.
                        if(Uri.IsWellFormedUriString(urlText, UriKind.Absolute))
                        {
						    var url = new Uri( urlText );
						    if ( url.Scheme == "https" )
						        return url;
						    mLog.Warning( $"Release Notes URLs should only be 'https'. Found: '{url}'" );
						    return url;
					    }
					}
				}
			}
			catch ( Exception ex )
			{
				mLog.Error( "Failed to parse the release notes main file.", ex );
			}
			return new Uri( releaseNotesPath );
		}

		public RequiresComputerRestart RequiresComputerRestart
		{
			get
			{
				try
				{
					mLog.Method( MethodBase.GetCurrentMethod() );
					// Parsed case-insensitively from the stored string. Text that names no enum
					// value makes Enum.Parse throw, and that error is wrapped in GeneralException.
					return (RequiresComputerRestart)Enum.Parse( typeof( RequiresComputerRestart ), mInstallerInfo.RequiresComputerRestart, true );
				}
				catch ( Exception ex )
				{
					mLog.Error( ex );
					if ( !( ex is BaseException ) )
						throw new GeneralException( ex.Message, ex );
					throw;
				}
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual TimeSpan EstimatedInstallTime
		{
			// A subclass that overrides InstallableContentSizeInBytes changes both this estimate
			// and the byte count DoInstall feeds into the running average.
			get { return CalculateTimeEstimate( (double)InstallableContentSizeInBytes ); }
		}

		public virtual long InstallableContentSizeInBytes
		{
			// Defaults to the full content size.
			get { return ContentSizeInBytes; }
		}
	}
}
