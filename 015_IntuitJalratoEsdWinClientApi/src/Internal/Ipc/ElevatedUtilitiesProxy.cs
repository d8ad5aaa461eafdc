using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Remoting;
using Intuit.Jalrato.Esd.Client.Common.Exceptions;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.WinClient.Api.Exceptions;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Ipc
{
   /// <summary>
   /// Proxy wraps the remote object and forwards methods to the it.
   /// </summary>
   [EditorBrowsable( EditorBrowsableState.Never )]
   public class ElevatedUtilitiesProxy
   {
      #region Members

      // A logger instance.
      private static ApiLogger sLog = ApiLogger.GetInstance( MethodBase.GetCurrentMethod().DeclaringType );

      private static ElevatedUtilities mMock;

      #endregion // Members





      /// <summary>
      /// Gets the URI of the ElevatedUtilities object.  Useful for registering with the sys tem.
      /// </summary>
      public static string Uri
      {
         get
         {
            Type elevatedUtilitiesType = typeof( ElevatedUtilities );

            return elevatedUtilitiesType.Name;
         }
      }

      /// <summary>
      /// Gets the URL of the ElevatedUtilities object.  Useful for connecting/disconnecting from the system.
      /// </summary>
      private static string Url
      {
         get
         {
            // The pipe name and the type name together must match what the elevated service
            // registers under Uri.
            return "ipc://" + NetworkUtilities.IpcPipeName + "/" + Uri;
         }
      }



      #region Constructors

      /// <summary>
      /// Constructor for the proxy wrapper.
      /// </summary>
      public ElevatedUtilitiesProxy()
      {
      }


      #endregion // Constructors





      #region Properties

      /// <summary>
      /// True if the service is ready to accept operations, false otherwise.
      /// NOTE: Only call this if the service is NOT running.  If it is running, it is recommended that this be tested with an actual task.
      /// </summary>
      public Boolean Available
      {
         get
         {
            // Each check opens a new connection and makes a remote call, and it logs an error
            // whenever the service cannot be reached.
            return GetRemoteObject() != null;
         }
      }

      #endregion // Properties





      #region Private Methods

      /// <summary>
      /// Gets a cached remote instance of the remoted class.
      /// </summary>
      /// <returns>An instance of the remoted class, or null if an exception occurs.</returns>
      private static ElevatedUtilities GetRemoteObject()
      {
         // mock always return proxy object
         if( mMock != null )
         {
            // Once set, the mock replaces remoting for every proxy instance, since the field is
            // static.
            return mMock;
         }

         try
         {
            Type elevatedUtilitiesType = typeof( ElevatedUtilities );
            // Connect only builds a proxy. The remote call on the next lines is what actually
            // confirms that the service answers.
            ElevatedUtilities obj = (ElevatedUtilities)RemotingServices.Connect( elevatedUtilitiesType, Url );

            Boolean available = obj.Available;
            sLog.Debug( "ElevatedUtilities is " + available.ToString() );

            return obj;
         }
         catch( Exception e )
         {
            sLog.Error( "ElevatedUtilities is not available", e );
            // Every connection failure, including the first remote call, is reported to callers as
            // null.
            return null;
         }
      }

      internal static void BypassRemoting( ElevatedUtilities mock )
      {
         mMock = mock;
      }
      #endregion // Private Methods

      /// <summary>
      /// calls HandleUpdateSettingChanged(string applicationId) on the remote object
      /// </summary>
      /// <param name="applicationId"></param>
      public void HandleUpdateSettingChanged(string applicationId)
      {
         ElevatedUtilities obj = GetRemoteObject();
         if( obj == null )
         {
            // remote object is not running. Don't freak out about this!
            sLog.Warning( "Service isn't running.. can't notify it that update setting change" );
            // A missing service is not treated as an error when a settings change is being
            // relayed. The firewall and elevation queries below throw instead.
            return;
         }

         obj.HandleUpdateSettingChanged(applicationId);
      }

      #region Firewall

      #region Update

      internal void UpdateFirewallSettings( bool enableAllowed )
      {
         ElevatedUtilities obj = GetRemoteObject();

         if( obj == null )
         {
            // The caller has to handle this, because no result is possible without the elevated
            // service.
            throw new RequestedServiceNotAvailableException();
         }

         obj.UpdateSharedDownloadsWindowsFirewallSettings( enableAllowed );
      }


      #endregion // Update

      #endregion // Firewall

      internal bool IsElevationNeededForSharedDownloadsClientChange( string applicationId )
      {
         ElevatedUtilities obj = GetRemoteObject();

         if( obj == null )
         {
            throw new RequestedServiceNotAvailableException();
         }

         return obj.IsElevationNeededForSharedDownloadsClientChange( applicationId );
      }

      internal bool IsElevationNeededForSharedDownloadsServerChange( string applicationId )
      {
         ElevatedUtilities obj = GetRemoteObject();

         if( obj == null )
         {
            throw new RequestedServiceNotAvailableException();
         }

         return obj.IsElevationNeededForSharedDownloadsServerChange( applicationId );
      }
   }

   public class UpdateSettingUpdatedEventArgs : EventArgs
   {
      #region object

      public UpdateSettingUpdatedEventArgs( string applicationId )
      {
         mApplicationId = applicationId;
      }

      #endregion // object

      #region property

      public String ApplicationId
      {
         get
         {
            return mApplicationId;
         }
      }
      

      #endregion // property

      #region members

      private String mApplicationId;
      #endregion // member
   }
}
