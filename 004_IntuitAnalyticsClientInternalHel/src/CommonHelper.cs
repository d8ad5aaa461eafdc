using System;
using System.Net.NetworkInformation;
using System.Reflection;
using Intuit.Analytics.Client.Internal.BusinessObjects;
using Intuit.Analytics.Client.Internal.Database;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;


namespace Intuit.Analytics.Client.Internal.Helper 
{
    /// <summary>
    /// Common utils for helping to get AID parameters
    /// as well as to do some validations
    /// </summary>
    public static class CommonHelper
    {
        private static readonly string UNKNOWN = "UNKNOWN";


        private static object LOCK = new object();
        /// <summary>
        /// This method gets the current UTC time 
        /// and converts it into seconds since the Unix epoch.
        /// </summary>
        /// <returns>Current time in seconds</returns>
        public static long CurrentTimeMillis()
        {
            DateTime utcDateTime = System.DateTime.UtcNow;
            // The origin takes the Kind of UtcNow so both operands are UTC and the subtraction
            // involves no local-time offset.
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, utcDateTime.Kind);
            TimeSpan diff = utcDateTime - origin;
            
            // Despite the method name, this returns whole seconds since 1970-01-01 UTC, not
            // milliseconds. Convert.ToInt64 rounds TotalSeconds to the nearest second, so 12.6 s
            // past a boundary becomes 13.
            return Convert.ToInt64(diff.TotalSeconds);
        }

        /// <summary>
        /// This method gets the Network Type E.g. Ethernet, Wireless etc.
        /// </summary>
        /// <returns></returns>
        public static string GetNetworkType()
        {
            string nType = GetNonNullString(Config.Instance().NetworkType);
            return nType;
        }

        /// <summary>
        /// Needed since the database does not support inserting null values into 
        /// any of the columns
        /// Also to be used to populate value of UNKNOWN for parameters
        /// that could not be evaluated dynamically at runtime
        /// </summary>
        /// <param name="s">Any string</param>
        /// <returns>UNKNOWN if the input string is null or empty, otherwise returns inputs string</returns>
        private static string GetNonNullString(string s)
        {
            // Both null and "" map to UNKNOWN, so callers never see an empty string from here.
            return string.IsNullOrEmpty(s) ? UNKNOWN : s;
        }

        /// <summary>
        /// This method finds out the host system details like platform,
        /// version etc. and sets the device id
        /// This uniquely identifies the host system for the purposes of
        /// categorising events per source system
        /// </summary>
        /// <returns></returns>
        public static Application GetApplication()
        {
            // This fills in fields on the shared Application instance, so every caller sees the
            // values written by the most recent call.
            Application app = Application.Instance();

            // Name and version come from the assembly that contains this helper, not from the host
            // executable.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;

            app.AppName = Assembly.GetExecutingAssembly().GetName().Name;
            app.AppVersion = string.Format("{0}.{1}.{2}.{3}"
                        , ver.Major, ver.Minor, ver.Build, ver.Revision);
            app.Platform = "Windows";

            app.Locale = System.Globalization.CultureInfo.CurrentCulture.Name;
            app.Device = "Unknown";
            app.DeviceId = "Unknown";
            app.AppId = "Unknown";

            ComputerInfo info = new ComputerInfo();
            
            app.OS = info.OSEdition;
            app.OSVersion = info.OSVersion;

            app.Server = Server.Instance();

            return app;
        }

        /// <summary>
        /// This method checks if the application parameter that 
        /// was cached has changed or not
        /// Note: Synchronization is need so that 
        /// an old session instance does not 
        /// overwrite the Application parameters
        /// </summary>
        /// <param name="appTable">Application table instance</param>
        /// <param name="application">Application instance</param>
        /// <returns></returns>
        public static bool CheckIfAppDataHasChanged(AppTable appTable, Application application)
        {
            // The comparison runs under the class-wide lock so it does not interleave with another
            // caller that holds the same lock.
            lock (LOCK)
            {
                string appJSONData = appTable.JSONData;
                // The cached JSON is compared case-insensitively against a fresh serialization. A
                // field that changes only in letter case therefore counts as unchanged. A null
                // JSONData in appTable throws here.
                if (!appJSONData.Equals(ObjectToJson<Application>(application).ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                return false;
            }

        }        

        /// <summary>
        /// This method validates an Event, to make sure 
        /// all mandatory parameters are present and also 
        /// all values are set to their proper type
        /// </summary>
        /// <param name="evt">Event instance</param>
        /// <returns>If the validation is successful or not</returns>
        public static bool ValidateEvent(Event evt)
        {
            bool valid = true;
            string message = null;
            if (evt == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(evt.event_name))
            {
                valid = false;
                message = "Event name is blank or null";
                
            }

            // The valid check ensures event_name is non-empty before Equals is called on it.
            if (valid && evt.event_name.Equals("PageView", StringComparison.OrdinalIgnoreCase))
            {
                // A PageView with a null properties map passes. Only a non-null map that lacks
                // page_name fails.
                if (evt.properties != null)
                {
                    if (!evt.properties.ContainsKey("page_name"))
                    {
                        valid = false;
                        message = "page_name property is required";
                    }
                }
            }

            if (message != null && message.Length > 0)
            {
                Logger.Error("Error message: " + message);
            }

            return valid;
        }

        /// <summary>
        /// This method validates an Application, to make sure 
        /// all mandatory parameters are present and also 
        /// all values are set to their proper type
        /// </summary>
        /// <param name="app">Application object instance</param>
        /// <returns>Boolean indicating successful</returns>
        public static bool ValidateApplication(Application app)
        {
            if (app == null)
            {
                return false;
            }

            bool valid = true;
            string message = null;


            if (string.IsNullOrEmpty(app.AppName))
            {
                valid = false;
                message = "App name is blank or null";
            }
            if (string.IsNullOrEmpty(app.AppVersion))
            {
                valid = false;
                message = "App version is blank or null";
            }
            if (string.IsNullOrEmpty(app.DeviceId))
            {
                valid = false;
                message = "Device ID is blank or null";
            }
            if (string.IsNullOrEmpty(app.OS))
            {
                valid = false;
                message = "OS name is blank or null";
            }
            if (string.IsNullOrEmpty(app.OSVersion))
            {
                valid = false;
                message = "OS version is blank or null";
            }
            if (string.IsNullOrEmpty(app.Platform))
            {
                valid = false;
                message = "Platform is blank or null";
            }
            if (string.IsNullOrEmpty(app.Locale))
            {
                valid = false;
                message = "Locale is blank or null";
            }
            if (string.IsNullOrEmpty(app.Device))
            {
                valid = false;
                message = "Device name is blank or null";
            }


            // Every failing check overwrites message, so only the last failure is logged, even
            // when several fields are blank.
            if (message != null && message.Length > 0)
            {
                Logger.Error("Error message: " + message);
            }

            return valid;
        }

        public static T JsonToObject<T>(string content)
        {
            // A null content throws ArgumentNullException here, before the try block, so that case
            // is neither logged nor wrapped.
            Byte[] Jsonbytes = System.Text.Encoding.UTF8.GetBytes(content);
            T data = default(T);
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            try
            {
                using (MemoryStream jsonms = new MemoryStream(Jsonbytes))
                {
                    data = (T)ser.ReadObject(jsonms);
                }
             
            }
            catch (Exception ex)
            {
                string message = "Can't read object from Json memory stream, local cache";
                Logger.Error(message, ex);
                // Any deserialization failure is logged and then rethrown as a plain Exception,
                // with the original as InnerException.
                throw new Exception(message, ex);
            }
            
            return data;
        }

        public static string ObjectToJson<T>(T inputObject)
        {
            byte[] json = null;

            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(T));
            MemoryStream msJson = new MemoryStream();
            // Disposing the MemoryStream does not stop ToArray from working afterwards, so reading
            // the bytes after the using block still returns the full JSON.
            using (msJson)
            {
                js.WriteObject(msJson, inputObject);
            }

            json = msJson.ToArray();

            return System.Text.Encoding.UTF8.GetString(json);

        }
    }
}
