using System;
using System.Runtime.InteropServices;

namespace Intuit.Jalrato.Esd.WinClient.Application.Updater
{
	/// <summary>
	/// Methods to support Application Recovery and Restart on Windows Vista or higher.
	/// </summary>
	internal static class ApplicationRecoverySupport
	{
		/// <summary>
		/// Registers a command line string that the system uses when restarting the application
		/// </summary>
		internal static void RegisterApplicationRestart(string commandLineArgs, ApplicationRestartFlags applicationRestartFlags)
		{
			// RegisterApplicationRestart exists in Kernel32 only from major version 6, so older or
			// non-NT systems skip registration without any error.
			if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6)
			{
				int returnValue = RegisterApplicationRestart(commandLineArgs, (uint) applicationRestartFlags);
				// Turns a failing HRESULT into an exception. Zero (success) returns without
				// throwing.
				Marshal.ThrowExceptionForHR(returnValue);
			}
			else
			{
				// We're not running on vista (or not on Windows), don't call or it will junk!

			}
		}

		/// <summary>
		/// The result is an HRESULT, not a BOOL, which is why it goes through ThrowExceptionForHR.
		/// The Unicode charset matches the wide-string parameter.
		/// </summary>
		[DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "RegisterApplicationRestart")]
		private static extern int RegisterApplicationRestart([MarshalAs(UnmanagedType.LPWStr)] string pwzCommandline, uint dwFlags);
	}

	#region Nested types

	internal enum ProgramCommand
	{
		Startup,
		ExecuteAssembly
	}

	/// <summary>
	/// Specifies the flags that can be passed to the RegisterApplicationRestart method.
	/// </summary>
	[Flags]
	internal enum ApplicationRestartFlags : uint
	{
		/// <summary>
		/// No restrictions on when the application is restarted.
		/// </summary>
		None = 0,
		/// <summary>
		/// The application does not want to be restarted because of a crash.
		/// </summary>
		NoCrash = 1,

		/// <summary>
		/// The application does not want to be restarted because of an unresponsive state.
		/// </summary>
		NoHang = 2,

		/// <summary>
		/// The application does not want to be restarted because of an update.
		/// </summary>
		NoPatch = 4,

		/// <summary>
		/// The application does not want to be restarted when the system is rebooted because of an update.
		/// </summary>
		NoReboot = 8,
	}

	#endregion
}
