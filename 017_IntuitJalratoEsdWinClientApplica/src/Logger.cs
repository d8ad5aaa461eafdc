using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Diagnostics;

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    /// <summary>
    /// Appends one line per entry to AlsaRioService.exe.txt in the Logs folder and rolls the
    /// file once it passes 500,000 bytes.
    /// </summary>
    internal static class Logger
    {
        private static FileInfo mLogFileInfo;
        private static object mSyncRoot = new object();
        private static readonly int mMaxFileSizeInBytes = 500000;

        internal static string FullLogFileName
        {
            get { return mLogFileInfo.FullName; }
        }

        /// <summary>
        /// Failures go only to stderr. mLogFileInfo then stays null, so every later Write fails
        /// inside its own try and reports to stderr.
        /// </summary>
        static Logger()
        {
            try
            {
                string logFileName = @"AlsaRioService.exe.txt";
                mLogFileInfo = new FileInfo(Path.Combine(DirectoryUtilities.GetLogFileDirectory().FullName, logFileName));

                LogGreeting();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error initializing logger " + ex.Message);
            }
        }

        private static void LogGreeting()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                AssemblyName assemblyName = assembly.GetName();
                
                string greeting = string.Format("Starting {0} file version: {1}, assembly version: {2}",
                    assemblyName.Name, versionInfo.FileVersion, assemblyName.Version);
                Log(greeting);

                // IntPtr is 4 bytes in a 32-bit process and 8 in a 64-bit one.
                switch (Marshal.SizeOf(typeof (IntPtr)))
                {
                    case 4:
                        Log("Running in 32 bit mode");
                        break;
                    case 8:
                        Log("Running in 64 bit mode");
                        break;
                    default:
                        Log("WARNING: Unknown processor architecture");
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error logging greeting: " + ex.Message);
            }
        }

        #region Public methods

        public static void Log(string message)
        {
            Write("DEBUG", message, null);
        }

        public static void LogWarning(string message, Exception error)
        {
            Write("WARN", message, error);
        }

        public static void LogError(string message, Exception error)
        {
            Write("ERROR", message, error);
        }

        public static void LogError(string message)
        {
            Write("ERROR", message, null);
        }

        #endregion Public methods

        private static void Write(string header, string message, Exception error)
        {
            try
            {
                string description = FormatDescription(header, message, error);

                // Append and roll run under one lock, so within this process no write lands
                // between the size check and the rename.
                lock (mSyncRoot)
                {
                    File.AppendAllText(mLogFileInfo.FullName, description + "\r\n");
                    RollLogFileIfNecessary();
                }
            }
            catch (Exception ex)
            {
                // Logging never throws to its callers.
                Console.Error.WriteLine("Error logging " + message + " - " + ex.Message);
            }
        }

        /// <summary>
        /// Format an Exception or message to write in the log.
        /// </summary>
        /// <param name="header"></param>
        /// <param name="message">The message that precedes the exception message</param>
        /// <param name="exception">The Exception object to be formatted</param>
        /// <returns></returns>
        private static string FormatDescription(string header, string message, Exception exception)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(header);
            builder.Append("\t");
            // Invariant month/day/year with a 12-hour clock, milliseconds and AM/PM.
            builder.Append(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss:fff tt",
                DateTimeFormatInfo.InvariantInfo));
            builder.Append("\t");
            builder.Append(message);
            if (exception != null)
            {
                FormatDescriptionWithException(exception, builder);
            }
            // Remove \r & \n so only one log description is returned
            string description = builder.ToString().Replace("\r", "");
            return description.Replace("\n", "");
        }

        /// <summary>
        /// Appends the details of an exception and its inner exceptions
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="builder"></param>
        private static void FormatDescriptionWithException(Exception ex, StringBuilder builder)
        {
            // The whole exception chain is written outermost first, each inner exception after a
            // "||InnerException||" marker.
            builder.Append(":Exception Message- " + ex.Message + " ");
            builder.Append(":Exception Source- " + ex.Source + " ");
            builder.Append(":Exception Site- " + ex.TargetSite + " ");
            builder.Append(":Exception Type- " + ex.GetType().ToString() + " ");
            builder.Append(":Exception Stack- " + ex.StackTrace + " ");

            // Add inner exception
            if (ex.InnerException != null)
            {
                builder.Append("||InnerException||");
                FormatDescriptionWithException(ex.InnerException, builder);
            }
        }

        /// <summary>
        /// Called after each append. Over 500,000 bytes the file becomes
        /// AlsaRioService.exeOld.txt and the next append starts a fresh file, so at most two
        /// files exist.
        /// </summary>
        private static void RollLogFileIfNecessary()
        {
            // FileInfo caches its length; without Refresh the size check would see stale data.
            mLogFileInfo.Refresh();
            if (mLogFileInfo.Exists && mLogFileInfo.Length > mMaxFileSizeInBytes)
            {
                // Old Log file
                string fileNameOld = Path.Combine(mLogFileInfo.DirectoryName,
                    Path.GetFileNameWithoutExtension(mLogFileInfo.FullName) + "Old" + Path.GetExtension(mLogFileInfo.FullName));

                // Remove the Old Log file if it does exist
                if (File.Exists(fileNameOld))
                {
                    // File.Move throws when the destination exists, so the previous Old file is
                    // deleted first.
                    File.Delete(fileNameOld);
                }

                // Rename existing log file to Old Log file
                File.Move(mLogFileInfo.FullName, fileNameOld);
            }
        }
    }
}
