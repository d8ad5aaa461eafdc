using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Net;
using System.Threading;
using Intuit.Jalrato.Esd.Client.BusinessLogic;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Net;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Updates
{
   /// <summary>
   /// Handles uploading of diagnostic data to the web server.
   /// </summary>
   [EditorBrowsable( EditorBrowsableState.Never )]
   class UploadDiagnosticDataWorker
   {
      #region Constants

      // The number of activities to send to the server in each request.
      private const Int32 MAX_NUM_ACTIVITIES_TO_SEND = 30;

      #endregion // Constants



      #region Members

      // Provides access to the persistent layer.
      private DeliveryPackageDataAccessor mDataAccessor;

      // The directory where the application data is stored.
      private string mPersistentStoreDirectory;

      // The encrypted application id string.
      private String mApplicationId;

      // A diagnostic logger instance.
      private static ApiLogger mLog = ApiLogger.GetInstance( MethodBase.GetCurrentMethod().DeclaringType );

      #endregion // Members



      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <b>UploadDiagnosticDataWorker</b> class.
      /// </summary>
      /// <param name="applicationId">The encrypted application id string.</param>
      public UploadDiagnosticDataWorker( string applicationId )
      {
         // Initialize the member variables.
         mApplicationId = applicationId;
         mPersistentStoreDirectory = ApplicationDescriptor.GetExistingPersistentStoreDirectory( mApplicationId );

         mDataAccessor = new DataAccess.DeliveryPackageDataAccessor( mPersistentStoreDirectory );
      }


      #endregion // Constructors



      #region Properties

      /// <summary>
      /// Gets or sets whether or not we should check our internet connection before trying to upload.
      /// </summary>
      public bool CheckConnection
      {
         get;
         set;
      }


      /// <summary>
      /// Gets or sets whether to randomly skip the upload of at most 1/2 of failures and 4/5 of successes.
      /// </summary>
      /// <remarks>This is used to prevent the back end choking on thousands of users doing uploads at exactly the same time.</remarks>
      public bool Randomize
      {
         get;
         set;
      }

      #endregion // Properties


      #region Internal Methods


      /// <summary>
      /// Uploads activities to the metrics server.
      /// </summary>
      /// <param name="deliveryTargets">The delivery targets associated with the updater to whose activities need to be uploaded.</param>
      /// <exception cref="System.Exception">if the upload of activities failed.</exception>
      internal void UploadDiagnosticData( DeliveryTarget[] deliveryTargets )
      {
         // Create a delegate for processing the UploadDiagnosticDataThread method.
         ParameterizedThreadStart threadStart = new ParameterizedThreadStart( UploadDiagnosticDataThread );

         // Create a new background thread and pass it the relevant information.
         Thread thread = new Thread( threadStart );
         thread.Name = "UploadDiagnosticDataWorker Thread";
         thread.Priority = ThreadPriority.BelowNormal;
         // As a foreground thread, it keeps the process alive until the upload finishes or fails.
         thread.IsBackground = false;
         thread.Start( deliveryTargets );
      }


      /// <summary>
      /// Uploads activities to the metrics server.
      ///</summary>
      /// <param name="stateInfo">Contains information about the update targets associated with the updater to whose activities need to be uploaded.</param>
      /// <exception cref="System.Exception">if the upload of activities failed.</exception>
      internal void UploadDiagnosticDataThread( object stateInfo )
      {
         // Every exception is caught here, because an unhandled exception on this thread would end
         // the process.
         try
         {
            mLog.Debug( "Entered UploadDiagnosticDataThread" );

            // First, determine we are allowed to send what we need to.
            if( !IsMetricsSendingAllowed() )
            {
               // We are not allowed to send, simply exit.
               return;
            }

            // Next, get the activities we can send.
            Dictionary<DeliveryTarget, List<ActivityBase>> activitiesMap = new Dictionary<DeliveryTarget, List<ActivityBase>>();
            // This also marks non-sendable activities as ignored in the store, even when the
            // random skip below then cancels the upload.
            bool foundFailures = GetSendableActivities( (DeliveryTarget[])stateInfo, activitiesMap );

            // A target is only added to the map when it has unsent activities. Its list can still
            // be empty if every activity was ignored or skipped.
            if( activitiesMap.Count == 0 )
            {
               mLog.Info( "There is no diagnostic data to upload." );
               return;
            }
            if( Randomize )
            {
               if( foundFailures )
               {
                  // Random.Next excludes the upper bound, so Next(1, 3) yields 1 or 2 and this
                  // passes about half the time.
                  if( !IsRandomNumberOK( 1, 3 ) )
                  {
                     mLog.Debug( "Randomly skipping upload of diagnostic data with failures" );
                     return;
                  }
               }
               else
               {
                  // Next(1, 5) yields 1 to 4, so a batch with no failures is uploaded on about one
                  // run in four.
                  if( !IsRandomNumberOK( 1, 5 ) )
                  {
                     mLog.Debug( "Randomly skipping upload of diagnostic data" );
                     return;
                  }
               }
            }

            // Finally, send the activities to the metrics server.
            SendMetrics( activitiesMap );

            mLog.Debug( "Exiting UploadDiagnosticDataThread" );
         }
         catch( Exception e )
         {
            mLog.Error( "Unable to upload diagnostic data to server.", e );
         }
      }


      /// <summary>
      /// Each check logs its own reason. The internet check only runs when CheckConnection is set.
      /// </summary>
      internal bool IsMetricsSendingAllowed()
      {
         // Check if Metrics sending is allowed.
         ApplicationSettings settings = ConfigurationManager.GetSettings( mApplicationId );

         // See if the user has configured rthe updater first.
         if( settings.IsSetupRequired )
         {
            // Log the reason.
            mLog.Info( "Skipping upload of diagnostic data because updater preferences have not been set." );
            return false;
         }

         // See if user has opted to not send metrics.
         if( !settings.PermitDiagnosticDataUpload )
         {
            // Log the reason.
            mLog.Info( "Unable to upload diagnostic data because PermitDiagnosticDataUpload in the config setting is false." );
            return false;
         }

         // Find out if Diagnostic data sending is globally enabled.
         if( !ConfigurationManager.GetGlobalSettings().PermitDiagnosticDataUpload )
         {
            // Log the reason.
            mLog.Info( "Unable to upload diagnostic data because PermitDiagnosticDataUpload registry setting is false." );
            return false;
         }

         // Find out if internet is connected.
         if( CheckConnection && !OSUtilities.IsConnectedToInternet )
         {
            // Log the reason.
            mLog.Info( "Unable to upload diagnostic data because we are not connected to the Internet." );
            return false;
         }

         // Find out if diagnostic data is turned off.
         if( !settings.IsSendingEnabled )
         {
            // Log the reason.
            mLog.Info( "Unable to upload diagnostic data because Metrics sending is not enabled." );
            return false;
         }

         return true;
      }


      internal bool GetSendableActivities( DeliveryTarget[] deliveryTargets, Dictionary<DeliveryTarget, List<ActivityBase>> activitiesMap )
      {
         mLog.Debug( "Getting sendable activities" );

         Int64 failCount = 0;

         // Some failures may not necessarily be sendable.  Only send failures if the customer has chosen it in an update setting.
         Boolean sendAllFailure = new ApplicationSettings( mApplicationId ).SendAllFailures;

         // Get the unsent activities for each of the update targets.
         foreach( DeliveryTarget deliveryTarget in deliveryTargets )
         {
            // Get the unsent activities for the update target.
            List<ActivityBase> unsentActivities = mDataAccessor.GetUnsentActivities( deliveryTarget );

            // Continue only if there are unsent activities available.
            if( unsentActivities.Count > 0 )
            {
               // Create a container to store activities that need to be sent.
               List<ActivityBase> sendableActivities = new List<ActivityBase>();

               // Decide which activities need to be sent and which can be ignored.
               foreach( ActivityBase activity in unsentActivities )
               {
                  // Run sanity check.  We don't know such a scenario can ever happen but just in case!
                  if( activity.IsMetricsSender == null )
                  {
                     // Log appropriately
                     mLog.Warning( "Skipping activity because value hasn't been set." );

                     // Skip this activity.
                     continue;
                  }

                  // A sendable failure counts toward failCount whether it was picked up as a
                  // metrics sender or through the send-all-failures setting.
                  if( activity.IsMetricsSender == true || ( sendAllFailure && activity.IsFailure == true ) )
                  {
                     // Add the activity to the list of sendable activities.
                     sendableActivities.Add( activity );

                     if( activity.IsFailure )
                     {
                        failCount++;
                     }
                  }
                  else
                  {
                     // Activity need not be sent so mark it as send with a special indicator.
                     mDataAccessor.MarkActivityAsIgnored( activity );
                  }
               }

               // Add the entry to the activities map.
               activitiesMap.Add( deliveryTarget, sendableActivities );
            }
         }

         // True if at least one sendable activity is a failure. When Randomize is set, this makes
         // the upload use the more lenient odds.
         return failCount > 0;
      }


      private void SendMetrics( Dictionary<DeliveryTarget, List<ActivityBase>> activitiesMap )
      {
         // This counts delivery targets, not individual activities.
         mLog.Debug( "Sending " + activitiesMap.Count + " activities" );

         // Get the metrics server associated with the app (this value can change from config to server config or vice versa.
         // Hence we are getting the value during the send time).
         ApplicationSettings settings = new ApplicationSettings( mApplicationId );
         // The server is read at send time so that the value current at this moment is used.
         String metricsServer = settings.MetricsServer;

         // Process each update target that has unsent activities.
         MessageManager messageManager = new MessageManager();
         foreach( DeliveryTarget deliveryTarget in activitiesMap.Keys )
         {
            List<ActivityBase> activities = activitiesMap[deliveryTarget];

            // Calculate the number of messages to send.
            int numMessages = (int)Math.Ceiling( (double)activities.Count/MAX_NUM_ACTIVITIES_TO_SEND );

            // Load messages with activities and send them to metrics server.
            for( int msgIdx = 0; msgIdx < numMessages; msgIdx++ )
            {
               // Continue loading the next set of activities until the maximum activities limit is reached.
               List<ActivityBase> messageActivities = new List<ActivityBase>();
               // The index starts at the first activity of this message, and the count check stops
               // it at 30. With 65 activities the messages cover 0-29, 30-59 and 60-64.
               for( int actIdx = ( msgIdx*MAX_NUM_ACTIVITIES_TO_SEND ); ( actIdx < activities.Count ) && ( messageActivities.Count < MAX_NUM_ACTIVITIES_TO_SEND ); actIdx++ )
               {
                  messageActivities.Add( activities[actIdx] );
               }

               try
               {
                  // Transform the collection of activities into a message to be sent.
                  Intuit.Jalrato.Esd.Core.Portable.Definitions.Metrics.Events eventMessage = DataConverter.Convert( messageActivities );

                  // Send the message containing the activities data to the metrics server.
                  messageManager.SendEventsToServer( mPersistentStoreDirectory, metricsServer, eventMessage, deliveryTarget.ChannelIdToServer );
               }
               catch( HttpException e )
               {
                  // Only a 400 response is swallowed. The activities in that message are still
                  // marked as sent below, so a batch the server rejects is never retried.
                  if( e.HttpStatusCode.HasValue && e.HttpStatusCode.Value == HttpStatusCode.BadRequest )
                  {
                     // Don't let a bad request keep us from doing mopre-important things like launching the updater.
                     // Log the failure:
                     mLog.Error( "Failed to send activities to server (bad request).", e );
                     // And press on as if we've suceeded.
                  }
                  else
                  {
                     // HTTP error means timeout or that we couldn't get to the URL.
                     // Throw an exception so we don't mark activities as sent.
                     throw;
                  }
               }

               // Mark the data as sent. This is true even for bad requests.
               // Mark all activities for this message as sent.
               foreach( ActivityBase messageActivity in messageActivities )
               {
                  // Activities are only marked once their message has been sent or rejected as a
                  // bad request. Any other failure is rethrown, which leaves this message and
                  // every later one unsent and queued for the next run.
                  mDataAccessor.MarkActivityAsSent( messageActivity );
               }
            }

            mLog.Debug("Activities sent");
         }
      }


      internal bool IsRandomNumberOK( int min, int max )
      {
         // A new Random is seeded from the tick count, so two calls made within the same tick can
         // draw the same value.
         Random randomNumber = new Random();
         // I don't like the idea of using a random number
         // to decide whether or not to upload an event.
         // However, we cannot find out how many IF clients
         // we've deployed yet we are getting more than 30,000
         // events every 15 minutes at the peak time.  Such
         // large numbers of connections appear to be
         // choking MTS IIS.  Hopefully, this method of
         // thinning down the number of connections will prevent
         // that.
         // FB7676 - however, we don't want to accidentally miss
         // reporting errors to the back end and we now know
         // that the number of IF clients is well under 10,000.
         // Therefore failures are a small number and we can
         // safely report them all.
         Int32 randomValue = randomNumber.Next( min, max );

         // Only the value 1 counts as a pass, so the chance of passing is 1/(max - min) whenever
         // min is 1.
         if( randomValue == 1 )
         {
            return true;
         }

         return false;
      }

      #endregion // Internal Methods

   }
}
