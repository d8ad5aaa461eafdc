/*
 * Logs its arguments, parses them, and runs one of two commands. Startup registers the same
 * arguments for Windows restart and takes a named mutex, so only one instance per process name
 * runs. It then shows the main form while a file watcher waits for the executable's files to
 * change; a change closes the form and, after the mutex is released, relaunches from a registry
 * Run entry. ExecuteAssembly runs a named assembly in a new application domain.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Intuit.Jalrato.Esd.WinClient.Application.Updater
{
	internal static class Program
	{
		/// <summary>
		/// Set by the file-change handlers and read after the message loop ends; once true it stays
		/// true.
		/// </summary>
		private static bool mRestartOnExit = false;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		[HandleProcessCorruptedStateExceptions]
		public static void Main(string[] args)
		{
			try
			{
				//log the args that we lauched with
				string argString = "";
				// Each argument gets a trailing space, so "a b" becomes "a b "; this string is
				// both logged and registered for restart.
				foreach(string str in args)
				{
					argString += str + " ";
				}

				Logger.LogDebug("Launched with args: '" + argString + "'");
				
				if(args.Length == 0)
				{
					Logger.LogDebug("Exiting. No arguments provided.");
					MessageBox.Show("This program is not intended to be run without arguments.");
					return;
				}

				CommandLineArgs commandLineArgs = new CommandLineArgs(args);
				// Matching ignores case, so "startup" selects Startup; a missing command switch
				// leaves Command null and Enum.Parse throws, which the catch below reports.
				ProgramCommand programCommand = (ProgramCommand) Enum.Parse(typeof(ProgramCommand), commandLineArgs.Command, true);

				switch(programCommand)
				{
					case ProgramCommand.Startup:
						// With NoReboot, Windows may restart the program with these arguments
						// after a crash or hang, but not after an update reboot.
						ApplicationRecoverySupport.RegisterApplicationRestart(argString, ApplicationRestartFlags.NoReboot);
					
						DoStartup();
						break;
					case ProgramCommand.ExecuteAssembly:
						ExecuteAssembly(commandLineArgs);
						break;
				}
			}
			catch(Exception e)
			{
				Logger.LogError(e.Message, e);
				MessageBox.Show(e.ToString(), "Unexpected Error");
			}
		}

		internal static string ProgramUniqueId
		{
			get
			{
				return Process.GetCurrentProcess().ProcessName  + " {42A5A850-27EA-441F-9D44-3F38A3329B39}";
			}
		}

		private static void ExecuteAssembly(CommandLineArgs commandLineArgs)
		{
			AppDomainSetup setup = new AppDomainSetup();
			setup.ConfigurationFile = commandLineArgs.ConfigurationFile;
			// AppDomainSetup takes this flag as a string, so the bool becomes "true" or "false".
			setup.ShadowCopyFiles = commandLineArgs.ShadowCopyFiles.ToString().ToLower();
			AppDomain newDomain = AppDomain.CreateDomain("New AppDomain for " + commandLineArgs.AssemblyName, AppDomain.CurrentDomain.Evidence, setup);

			Logger.LogDebug("Executing " + commandLineArgs.AssemblyName);
			newDomain.ExecuteAssemblyByName(commandLineArgs.AssemblyName, commandLineArgs.PassThroughArgs);
			Logger.LogDebug("Exiting");
		}
		
#region Restart Logic

		private static bool RestartOnExit
		{
			get{ return Program.mRestartOnExit; }
			set{ Program.mRestartOnExit = value; }
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool SetProcessWorkingSetSize(IntPtr hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

		private static void DoStartup()
		{
			Mutex mutex = null;
			bool aquired = false;
			try 
			{
				// Creating the mutex with initial ownership sets aquired only when this call
				// created it; a second Startup under the same process name exits here.
				mutex = new Mutex(true, Program.ProgramUniqueId, out aquired);

				if (!aquired) 
				{
					Logger.LogDebug("Unable to acquire execution mutex.  Exiting now.");
					return;
				}

				WatchForProgramFilesChangeEvents();

				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
				System.Windows.Forms.Application.Run(new MainForm());
			}
			catch(Exception e) 
			{
				Logger.LogError(e.Message, e);
			}
			finally 
			{
				// Releasing only when owned, and before the restart below, lets the relaunched
				// instance acquire the mutex.
				if (aquired) 
				{
					mutex.ReleaseMutex();
				}

			}

			if (Program.RestartOnExit)
			{
				ExecuteProgramRestart();
			}
		}

		private static void WatchForProgramFilesChangeEvents()
		{
			string processFilePath = System.Windows.Forms.Application.ExecutablePath;
			FileInfo processFileInfo = new FileInfo(processFilePath);
			FileSystemWatcher watcher = new FileSystemWatcher();
			watcher.Path = processFileInfo.Directory.ToString();
			watcher.IncludeSubdirectories = false;
			watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime;
			// The trailing wildcard matches the executable and any file whose name starts with it,
			// such as its config file.
			watcher.Filter = processFileInfo.Name + "*";
			watcher.Changed += new FileSystemEventHandler(Program.ProgramFilesChanged);
			watcher.Created += new FileSystemEventHandler(Program.ProgramFilesChanged);
			watcher.Deleted += new FileSystemEventHandler(Program.ProgramFilesChanged);
			watcher.Renamed += new RenamedEventHandler(Program.ProgramFilesRenamed);
			watcher.EnableRaisingEvents = true;
		}

		private static void ProgramFilesChanged(object sender, FileSystemEventArgs e)
		{
			string message = "Received " + e.ChangeType + " event for file: '" + e.FullPath + "'";
			
			Logger.LogDebug(message);

			ScheduleProgramRestart();
		}

		private static void ProgramFilesRenamed(object sender, RenamedEventArgs e)
		{
			string message = "Received " + e.ChangeType + " event. Renamed '" + e.OldFullPath + "' to '" + e.Name;
			
			Logger.LogDebug(message);

			ScheduleProgramRestart();
		}

		private static void ScheduleProgramRestart()
		{
			// One update can raise several events; only the first sets the flag and exits the
			// message loop, ending Application.Run in DoStartup.
			if (Program.RestartOnExit) 
			{
				return;
			} 

			Program.RestartOnExit = true;
			System.Windows.Forms.Application.Exit();
		}

		private static void ExecuteProgramRestart()
		{
			RegistryKey runKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\");
			using (runKey) 
			{
				object updaterEntry = runKey.GetValue("AlsaRiorV4");
				if (updaterEntry != null) 
				{
					string updaterEntryString = updaterEntry.ToString();
					// Expects a leading quoted path: for "C:\a.exe" -x the split puts the path at
					// index 1, and removing its length plus 3 (two quotes, one space) leaves "-x".
					string[] splitData = updaterEntryString.Split('"');

					if (File.Exists(splitData[1])) 
					{
						ProcessStartInfo startInfo = new ProcessStartInfo();
						startInfo.FileName = splitData[1];
						startInfo.Arguments = updaterEntryString.Remove(0, splitData[1].Length + 3);
						startInfo.ErrorDialog = true;
						startInfo.UseShellExecute = true;
						Process.Start(startInfo);
					}
				}
			}
		}
#endregion

		internal static void MinimizeMemoryFootprint()
		{
			try 
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
				// The second collection reclaims objects whose finalizers ran during the wait
				// above.
				GC.Collect();

				if (Environment.OSVersion.Platform == PlatformID.Win32NT) 
				{
					// Passing -1 for both sizes asks Windows to trim the process working set as
					// far as it can.
					SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
				}
			}
			catch(Exception e) 
			{
				Logger.LogError(@"Failed to minimize memory footprint.", e);		
			}
		}

	
	}
}
