using System;
using System.IO;

using Intuit.Jalrato.Esd.WinClient.Api.Internal.DataAccess;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;


namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging
{
   internal class ApiLogger : ClientLogger
   {
      /// <summary>
      /// These static fields are shared by every ApiLogger, so one failure turns off table logging
      /// for all of them.
      /// </summary>
      private static string mCachedApplicationId = null;
      private static DeliveryPackageDataAccessor mCachedApplicationAccessor = null;

      /// <summary>
      /// Gets the instance of this class.
      /// </summary>
      /// <remarks>Creates an instance of the ApiLogger class for a particular Class Type and 
      /// Logs messages associated with that class (calling class type).</remarks>
      public static ApiLogger GetInstance( Type classType )
      {
         InitializeClientLogging();

         return new ApiLogger( classType.FullName );
      }

      public ApiLogger( string loggerName )
         : base( loggerName )
      {
      }

      /// <summary>
      /// Logs error message in the log file.
      /// </summary>
      /// <remarks>
      /// Writes to activities table also.
      /// </remarks>
      public override void Error( Exception ex )
      {
         // The activities table is written before the file log so both record the same error. That
         // write fails quietly, so it never stops the file logging.
         LogSystemErrorEvent( ex.Message, ex );
         base.Error( ex );
      }

      /// <summary>
      /// Logs error message in the log file.
      /// </summary>
      /// <remarks>
      /// Writes to activities table also.
      /// </remarks>
      public override void Error( string message, Exception ex )
      {
         LogSystemErrorEvent( message + " : " + ex.Message, ex );
         base.Error( message, ex );
      }

      /// <summary>
      /// Logs error message in the log file.
      /// </summary>
      /// <param name="logSystemErrorEvent">false to disable writing to the activities table.</param>
      public void Error( string message, Exception ex, bool logSystemErrorEvent )
      {
         if( logSystemErrorEvent )
         {
            LogSystemErrorEvent( message + " : " + ex.Message, ex );
         }
         base.Error( message, ex );
      }

      /// <summary>
      /// Logs error message in the log file.
      /// </summary>
      /// <param name="logSystemErrorEvent">false to disable writing to the activities table.</param>
      public void Error( string message, bool logSystemErrorEvent )
      {
         if( logSystemErrorEvent )
         {
            LogSystemErrorEvent( message, null );
         }
         base.Error( message );
      }

      /// <summary>
      /// Writes the specified error (including a stack trace) to the activities table of the metrics database.
      /// </summary>
      /// <param name="message">The message to write.</param>
      /// <param name="toLog">The exception whose stack trace should be logged.  This can be null.</param>
      private void LogSystemErrorEvent( string message, Exception toLog )
      {
         try
         {
            // Update cache settings, if necessary
            if( mCachedApplicationId != RegistrationManager.CachedApplicationId )
            {
               InitializeSystemErrorLogging();
            }

            // Log the message only if we have a registered application.
            if( mCachedApplicationAccessor != null )
            {
               // Get the data from the exception.
               Nullable<int> errorCode = null;
               string stackTrace = null;
               if( toLog != null )
               {
                  stackTrace = toLog.StackTrace;
                  // Only exceptions that implement IReportErrorOverride supply an error code and
                  // product info. For all others the error code stays null.
                  Intuit.Jalrato.Map.Features.Reporter.IReportErrorOverride thrown = toLog as Intuit.Jalrato.Map.Features.Reporter.IReportErrorOverride;
                  if( thrown != null )
                  {
                     errorCode = thrown.ErrorCode;
                     ApplicationDescriptor descriptor = ApplicationDescriptor.FromDatabase( mCachedApplicationId );
                     ReporterSettingsDescriptor reporterSettings = descriptor.ReporterSettings;
                     Reporter.InitializeProductInfo( reporterSettings.ProductName, reporterSettings.Version, thrown );
                  }
               }

               //PRCS-01264 Log msg along with time and date.
               ApplicationSettings appSettings = new ApplicationSettings( mCachedApplicationId );

               // Let the database do all the work.
               mCachedApplicationAccessor.LogSystemActivity( mCachedApplicationId, DateTime.Now, DateTime.Now, errorCode, toLog, message, stackTrace, appSettings.IsMetricsSender );
            }
         }
         catch( Exception e )
         {
            // Disable logging to the database on any kind of failure.
            // This is both so that repeated errors are not logged and so that we don't get stuck in any kind of loop trying to log the activity.
            mCachedApplicationId = null;
            // Clearing the id as well means the next call will try to initialize again. A failure
            // while logging is never passed back to the caller.
            mCachedApplicationAccessor = null;
            // Writes to the console instead of the logger, to avoid re-entering this method.
            Console.Error.WriteLine( e.Message );
         }
      }

      /// <summary>
      /// Initialize the database access object to enable logging of error messages to the activities table.
      /// </summary>
      private static void InitializeSystemErrorLogging()
      {
         // Get the ID of the application.
         string applicationId = RegistrationManager.CachedApplicationId;
         if( applicationId == null || applicationId.Length == 0 )
         {
            // No app registered
            return;
         }

         // Validate the reference.
         string currentDirectory = ApplicationDescriptor.GetPersistentStoreDirectory( applicationId );
         if( currentDirectory == null || !Directory.Exists( currentDirectory ) )
         {
            // No app installed.
            return;
         }

         // Create a data access object that will be updated once the message flow engine is initialized.
         mCachedApplicationId = applicationId;
         mCachedApplicationAccessor = new DeliveryPackageDataAccessor( currentDirectory );
      }
   }
}
