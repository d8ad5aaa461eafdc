using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;

namespace Intuit.Jalrato.Esd.WinClient.Application.Updater
{
	/// <summary>
	/// Common class to help in logging to the &lt;process name&gt;.exe.txt log file.  The current log file rolls to &lt;process name&gt;.exeOld.txt after the log
	/// is greater than 250,000 bytes.
	/// Usage: Logger.LogDebug()
	/// </summary>
	internal static class Logger
	{
		/// <summary>
		/// Stays null if the static constructor fails. Every Write then throws, and LogDebug and
		/// LogError catch that, so logging never throws to callers.
		/// </summary>
		private static FileInfo mLogFileInfo = null;
		private static readonly int mMaxFileSizeInBytes;
        
		/// <summary>
		/// Everything here is caught so the type initializer itself never throws. A throwing static
		/// constructor would make every later Logger call raise TypeInitializationException.
		/// </summary>
		static Logger()
		{
			Logger.mMaxFileSizeInBytes = 250 * 1000;
			try 
			{
				// For a process named "Updater" this gives "Updater.exe.txt".
				string processName = Process.GetCurrentProcess().ProcessName + ".exe.txt";
				Logger.mLogFileInfo = new FileInfo(Path.Combine(DirectoryUtilities.GetLogFileDirectory().FullName, processName));
				Logger.LogGreeting();
			}
			catch(Exception e) 
			{
				// There isn't anywhere to log this error, so in that case, just eat the exception.  Probably
				// safest to log a possible exception to console.error for debugging purpose.
				Console.Error.WriteLine("Error initializing logger " + e.Message);
			}
		}

		private static void LogGreeting()
		{
			try
			{
				string processName = Process.GetCurrentProcess().ProcessName + ".exe";
				Assembly currentAssembly = Assembly.GetExecutingAssembly();
				FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(currentAssembly.Location);
				AssemblyName assemblyName = currentAssembly.GetName();
				string greeting = string.Format("Starting {0} file version: {1}, assembly version: {2}", processName, fileVersionInfo.FileVersion, assemblyName.Version);
				LogDebug(greeting);
			}
			catch(Exception e)
			{
				Console.Error.WriteLine("Error logging greeting: " + e.Message);
			}
		}

		public static void LogDebug(string message)
		{
			try
			{
				string formatted = FormatDescription("DEBUG", message, null);
				Write(formatted);
			}
			catch(Exception e) 
			{
				// There isn't anywhere to log this error, so in that case, just eat the exception.  Probably
				// safest to log a possible exception to console.error for debugging purpose.
				Console.Error.WriteLine("Error logging " + message + " - " + e.Message);
			}
		}

		public static void LogError(string message, Exception error)
		{
			try
			{
				string formatted = FormatDescription("ERROR", message, error);
				Write(formatted);
			}
			catch(Exception e) 
			{
				// There isn't anywhere to log this error, so in that case, just eat the exception.  Probably
				// safest to log a possible exception to console.error for debugging purpose.
				Console.Error.WriteLine("Error logging " + message + " - " + e.Message);
			}
		}

		private static void Write(string text)
		{
			// The file is opened, appended and closed on every call. The size check runs after the
			// append, so the file can exceed the limit by one entry before it is rolled.
			File.AppendAllText(Logger.mLogFileInfo.FullName, text + "\r\n");
			RollLogFileIfNecessary();
		}
		
		private static string FormatDescription(string header, string message, Exception exception)
		{
			StringBuilder sb = new StringBuilder();
			
			sb.Append(header);
			sb.Append("\t");
			// Invariant culture keeps the timestamp layout the same under any user locale. It uses
			// a 12-hour clock with AM/PM.
			sb.Append(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss:fff tt", DateTimeFormatInfo.InvariantInfo));
			sb.Append("\t");
			sb.Append(message);

			if(exception != null)
			{
				StringBuilder tab = new StringBuilder();
				tab.Append("\t");
				FormatDescriptionWithException(exception, sb, tab);
			}

			// CR and LF are stripped so every entry, including stack traces, stays on one line.
			string replacedCrLn = sb.ToString().Replace("\r", "");
			return replacedCrLn.Replace("\n", "");
		}

		/// <summary>
		/// The tab builder is shared and grows by one tab per nested inner exception, so depth
		/// shows as indentation.
		/// </summary>
		private static void FormatDescriptionWithException(Exception ex, StringBuilder builder, StringBuilder tab)
		{
			builder.Append(tab.ToString() + ":" + "Exception Message- " + ex.Message + " ");
			builder.Append(tab.ToString() + ":" + "Exception Source- " + ex.Source + " ");
			builder.Append(tab.ToString() + ":" + "Exception Site- " + ex.TargetSite + " ");
			builder.Append(tab.ToString() + ":" + "Exception Type- " + ex.GetType().ToString() + " ");
			builder.Append(tab.ToString() + ":" + "Exception Stack- " + ex.StackTrace + " ");

			if (ex.InnerException != null)
			{
				tab.Append("\t");
				FormatDescriptionWithException(ex.InnerException, builder, tab);
			}
		}

		/// <summary>
		/// Move the log file to its "Old" counterpart if it exceeds a certain file size
		/// </summary>
		private static void RollLogFileIfNecessary()
		{
			// FileInfo caches Exists and Length from its first read, so it must be refreshed to
			// see the size after the append.
			Logger.mLogFileInfo.Refresh();
			if(Logger.mLogFileInfo.Exists && (Logger.mLogFileInfo.Length > Logger.mMaxFileSizeInBytes))
			{
				// "Updater.exe.txt" becomes "Updater.exeOld.txt" because only ".txt" counts as the
				// extension. The old file is deleted first since File.Move fails when the target
				// exists, so only one previous generation is kept.
				string oldFileInfoPath = Path.Combine(Logger.mLogFileInfo.DirectoryName, Path.GetFileNameWithoutExtension(Logger.mLogFileInfo.FullName) + "Old" + Path.GetExtension(Logger.mLogFileInfo.FullName));
				if(File.Exists(oldFileInfoPath))
				{
					File.Delete(oldFileInfoPath);
				}
				File.Move(Logger.mLogFileInfo.FullName, oldFileInfoPath);
			}
		}
	}
}
