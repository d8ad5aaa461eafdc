/*
 * Reads and writes machine-wide update settings from two sources. Shared-download values go
 * through a settings data accessor wrapped by the nested class, while diagnostic-upload permission
 * and the two logging modes live as named values under one subkey of HKEY_LOCAL_MACHINE.
 * Shared-download properties log each call, validate input and wrap non-API exceptions in
 * GeneralException. The registry getters do not throw for bad stored data and fall back to fixed
 * defaults instead, but the registry setters have no catch block, so their errors reach the caller
 * unwrapped.
 */
using System;
using System.Net;
using System.Reflection;

using Microsoft.Win32;

using Intuit.Jalrato.Esd.Client.DataAccess.Portable;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using Intuit.Jalrato.Esd.Core.Specific.Installation;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    ///   Determines global configuration settings, e.g. shared downloads, diagnostic data
    ///   upload and logging settings.
    /// </summary>
    internal class GlobalSettings
    {
        /************************************************************************************/
        #region Constants
        
        private static readonly ApiLogger mLog =
            ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Getters open this subkey read-only; setters open it writable and create it if it is
        /// absent, which needs write access to the machine hive.
        /// </summary>
        private readonly string SETTINGS_PATH = @"SOFTWARE\Intuit\Common\Update Service v4\Settings";

        /// <summary>
        /// Value names under SETTINGS_PATH; each registry-backed property reads and writes exactly
        /// one of them.
        /// </summary>
        private readonly string PERMIT_DIAGNOSTIC_VALUE_NAME = "PermitDiagnosticDataUpload";
        private readonly string INSTALL_LOGGING_MODE_VALUE_NAME = "InstallLoggingMode";
        private readonly string SERVER_LOGGING_MODE_VALUE_NAME = "ServerLoggingMode";

        #endregion // Constants
        
        /************************************************************************************/
        #region Member Variables

        private SharedDownloadsSettings mSharedDownloads;

        #endregion // Member Variables


        /************************************************************************************/
        #region Child Classes

        internal class SharedDownloadsSettings
        {
            /************************************************************************************/
            #region Constants

            private static readonly ApiLogger mLog =
                ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

            #endregion // Constants

            /************************************************************************************/
            #region Member Variables

            private SettingsDataAccessor mAccessor;

            #endregion // Member Variables


            /************************************************************************************/
            #region Constructors

            internal SharedDownloadsSettings()
            {
                // Each SharedDownloadsSettings owns its own accessor, created here and used by
                // every property below.
                mAccessor = new SettingsDataAccessor();
            }

            #endregion // Constructors


            /************************************************************************************/
            #region Methods

            internal int TimeToLive
            {
                get
                {
                    try
                    {
                        mLog.Method(MethodBase.GetCurrentMethod());

                        // Returned as stored; no range check is applied on read.
                        return mAccessor.GetSharedDownloadsTimeToLive();
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);

                        if (!(e is BaseException))
                            throw new GeneralException(e.Message, e);
                        else
                            throw;
                    }
                }
                set
                {
                    try
                    {
                        mLog.Method(MethodBase.GetCurrentMethod(), value);

                        // Zero and negatives are rejected. ArgumentOutOfRangeException is not a
                        // BaseException, so the catch below rethrows it wrapped in
                        // GeneralException.
                        if (value <= 0)
                            throw new ArgumentOutOfRangeException("value");

                        mAccessor.SetSharedDownloadsTimeToLive(value);
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);

                        if (!(e is BaseException))
                            throw new GeneralException(e.Message, e);
                        else
                            throw;
                    }
                }
            }

            /// <summary>
            /// The setter rejects null, so a stored address is always supplied by the caller.
            /// </summary>
            internal IPAddress UdpGroupAddress
            {
                get
                {
                    try
                    {
                        mLog.Method(MethodBase.GetCurrentMethod());

                        return mAccessor.GetSharedDownloadsUdpGroupAddress();
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);

                        if (!(e is BaseException))
                            throw new GeneralException(e.Message, e);
                        else
                            throw;
                    }
                }
                set
                {
                    try
                    {
                        mLog.Method(MethodBase.GetCurrentMethod(), value);

                        ParamValidator.CheckIsNotNull(value, "value");

                        mAccessor.SetSharedDownloadsUdpGroupAddress(value);
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);

                        if (!(e is BaseException))
                            throw new GeneralException(e.Message, e);
                        else
                            throw;
                    }
                }
            }

            internal int ServerUdpPort
            {
                get
                {
                    try
                    {
                        mLog.Method(MethodBase.GetCurrentMethod());

                        return mAccessor.GetSharedDownloadsServerUdpPort();
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);

                        if (!(e is BaseException))
                            throw new GeneralException(e.Message, e);
                        else
                            throw;
                    }
                }
                set
                {
                    try
                    {
                        mLog.Method(MethodBase.GetCurrentMethod(), value);

                        // Only values of zero or below are rejected here; no upper bound is
                        // checked in this setter.
                        if (value <= 0)
                            throw new ArgumentOutOfRangeException("value");

                        mAccessor.SetSharedDownloadsServerUdpPort(value);
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);

                        if (!(e is BaseException))
                            throw new GeneralException(e.Message, e);
                        else
                            throw;
                    }
                }
            }

            #endregion // Methods
        }

        #endregion // Child Classes


        /************************************************************************************/
        #region Constructors

        /// <summary>
        ///   Constructs an instance of <see cref="GlobalSettings" />.
        /// </summary>
        internal GlobalSettings()
        {
            // One shared-download object is created per GlobalSettings, and SharedDownloads
            // returns that same object on every read.
            mSharedDownloads = new SharedDownloadsSettings();
        }

        #endregion // Constructors


        /************************************************************************************/
        #region Properties
        
        public SharedDownloadsSettings SharedDownloads
        {
            get { return mSharedDownloads; }
        }

        internal bool PermitDiagnosticDataUpload
        {
            get
            {
                // The using block disposes the key on every return path, including those inside
                // the try.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SETTINGS_PATH, false))
                {
                    // A missing subkey or a missing value means upload is permitted (true); data
                    // that is present but unusable means false.
                    if (key == null)
                        return true;

                    try
                    {
                        object value = key.GetValue(PERMIT_DIAGNOSTIC_VALUE_NAME);

                        if (value == null)
                            return true;

                        // A value stored as any non-string registry type, such as a DWORD, counts
                        // as not permitted.
                        if (value.GetType() != typeof(String))
                            return false;

                        bool result;
                        
                        // Boolean.TryParse accepts "True" or "False" in any letter case, the same
                        // text that SetValue writes for a bool below; any other text gives false.
                        if (Boolean.TryParse((string)value, out result))
                            return result;
                        else
                            return false;
                    }
                    catch (Exception e)
                    {
                        // Read failures are logged and reported as false rather than thrown.
                        mLog.Error(e);
                        return false;
                    }                    
                }
            }
            set
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(SETTINGS_PATH, true);

                // OpenSubKey returns null when the subkey is missing, so it is created here;
                // CreateSubKey returns the key already writable.
                if (key == null)
                    key = Registry.LocalMachine.CreateSubKey(SETTINGS_PATH);

                using (key)
                {
                    // RegistryKey.SetValue stores a bool in its string form, so true is saved as
                    // "True", which the getter parses back.
                    key.SetValue(PERMIT_DIAGNOSTIC_VALUE_NAME, value);
                }
            }
        }

        /// <summary>
        /// null means no valid mode is stored; assigning null deletes the value.
        /// </summary>
        internal InstallLoggingMode? InstallLoggingMode
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SETTINGS_PATH, false))
                {
                    if (key == null)
                        return null;

                    try
                    {
                        // The cast throws for a non-string registry value, and the catch turns
                        // that into null.
                        string value = (string) key.GetValue(INSTALL_LOGGING_MODE_VALUE_NAME);

                        // Enum.IsDefined with a string matches member names exactly, including
                        // letter case, so a differently cased or unknown name yields null.
                        if (value != null &&
                            Enum.IsDefined(typeof(InstallLoggingMode), value))
                        {
                            return (InstallLoggingMode) Enum.Parse(typeof(InstallLoggingMode), value);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);
                        return null;
                    }
                }
            }
            set
            {
                RegistryKey rkey = Registry.LocalMachine;
                RegistryKey skey = rkey.OpenSubKey(
                    SETTINGS_PATH, true);

                if (skey == null)
                    skey = rkey.CreateSubKey(SETTINGS_PATH);

                // A non-null enum passed to SetValue is stored as its member name, which is the
                // text the getter parses. DeleteValue with false does not throw when the value is
                // already absent.
                if (value != null)
                    skey.SetValue(INSTALL_LOGGING_MODE_VALUE_NAME, value);
                else
                    skey.DeleteValue(INSTALL_LOGGING_MODE_VALUE_NAME, false);

                skey.Close();
            }
        }

        /// <summary>
        /// Follows the same storage rules as InstallLoggingMode: a missing subkey, a missing or
        /// undefined name, or a read error yields null.
        /// </summary>
        internal ServerLoggingMode? ServerLoggingMode
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SETTINGS_PATH, false))
                {
                    if (key == null)
                        return null;

                    try
                    {
                        string value = (string) key.GetValue(SERVER_LOGGING_MODE_VALUE_NAME);

                        if (value != null &&
                            Enum.IsDefined(typeof(ServerLoggingMode), value))
                        {
                            return (ServerLoggingMode) Enum.Parse(typeof(ServerLoggingMode), value, true);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    catch (Exception e)
                    {
                        mLog.Error(e);
                        return null;
                    }
                }
            }
            set
            {
                RegistryKey rkey = Registry.LocalMachine;
                RegistryKey skey = rkey.OpenSubKey(
                    SETTINGS_PATH, true);

                if (skey == null)
                    skey = rkey.CreateSubKey(SETTINGS_PATH);

                // Null removes the value so the getter returns null; otherwise the enum name is
                // written as a string.
                if (value != null)
                    skey.SetValue(SERVER_LOGGING_MODE_VALUE_NAME, value);
                else
                    skey.DeleteValue(SERVER_LOGGING_MODE_VALUE_NAME, false);

                skey.Close();
            }
        }
        
        #endregion // Properties
    }
}
