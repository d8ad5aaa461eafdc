/*
 * Parses the argument array once, in the constructor, left to right. Each known switch takes the
 * next token as its value, except the pass-through switch, which keeps all remaining tokens and
 * ends parsing. An unknown token throws.
 */
using System;

namespace Intuit.Jalrato.Esd.WinClient.Application.Updater
{
    /// <summary>
    /// Holds information read from the command line arguments
    /// </summary>
    internal class CommandLineArgs
    {
		private string mCommand;
		private string mAssemblyName;
		private string mConfigurationFile;
		private bool mShadowCopyFiles;
		/// <summary>
		/// Empty rather than null, so leaving out the pass-through switch gives zero arguments.
		/// </summary>
		private string[] mPassThroughArgs = new string[0];

        public CommandLineArgs(string[] args)
        {
			this.Parse(args);
        }

		/// <summary>
		/// Parse the command line arguments
		/// </summary>
		/// <param name="args"></param>
		private void Parse(string[] args)
		{
			for(int argIndex = 0; argIndex < args.Length; argIndex++)
			{
				// Lower-casing makes switches case-insensitive, so "/Command" matches "/command".
				string switchName = args[argIndex].ToLower();

				switch(switchName)
				{
					case "-command":
					case "-c":
					case "/command":
					case "/c":
						// Stepping past the value token here means the loop's own increment lands
						// on the next switch.
						argIndex++;
						this.mCommand = args[argIndex];
						break;
					case "-assemblyname":
					case "-a":
					case "/assemblyname":
					case "/a":
						argIndex++;
						this.mAssemblyName = args[argIndex];
						break;
					case "-configurationfile":
					case "-cf":
					case "/configurationfile":
					case "/cf":
						argIndex++;
						this.mConfigurationFile = args[argIndex];
						break;
					case "-shadowcopyfiles":
					case "-sc":
					case "/shadowcopyfiles":
					case "/sc":
						argIndex++;
						// Accepts "true" or "false" in any case; other text throws
						// FormatException.
						this.mShadowCopyFiles = Boolean.Parse(args[argIndex]);
						break;
					case "-passthroughargs":
					case "-p":
					case "/passthroughargs":
					case "/p":
						// For {"-c","ExecuteAssembly","-p","x","-y"}, start is 3 and length 2,
						// giving {"x","-y"}; a trailing "-p" gives an empty array.
						int passThroughStartIndex = argIndex + 1;
						int passThroughLength = args.Length - passThroughStartIndex;
						this.mPassThroughArgs = new string[passThroughLength];
						Array.Copy(args, passThroughStartIndex, this.mPassThroughArgs, 0, passThroughLength);
						// Jumping to the end stops the loop, so copied tokens are never read as
						// switches.
						argIndex = args.Length;					
						break;
					default:
						throw new ArgumentOutOfRangeException(switchName);
				}
			}
		}

		#region Accessors and Mutators

		public string Command
		{
			get{ return this.mCommand; }
			set{ this.mCommand = value; }
		}

		public string AssemblyName
		{
			get{ return this.mAssemblyName; }
			set{ this.mAssemblyName = value; }
		}

		public string ConfigurationFile
		{
			get{ return this.mConfigurationFile; }
			set{ this.mConfigurationFile = value; }
		}

		public bool ShadowCopyFiles
		{
			get{ return this.mShadowCopyFiles; }
			set{ this.mShadowCopyFiles = value; }
		}

		public string[] PassThroughArgs
		{
			get{ return this.mPassThroughArgs; }
			set{ this.mPassThroughArgs = value; }
		}

		#endregion
    }
}
