using Intuit.Jalrato.Esd.Client.Common.Utilities;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
	/// <summary>Represents a self-registration activity.</summary>
	public class RegistrationActivity : ActivityBase
	{
		#region ===== constructors =====

		/// <summary>Constructor of self-registration activity.</summary>
		public RegistrationActivity()
			: base()
		{ }

		#endregion

		#region ===== properties =====
		/// <summary>Gets the operating system edition.</summary>
		public string OSEdition
		{
			// Setters are internal, so outside code can read these values but only this library
			// can fill them in.
			get;
			internal set;
		}
		/// <summary>Gets the operating system architecture.</summary>
		public string OSArchitecture
		{
			get;
			internal set;
		}
		/// <summary>Gets the current user locale.</summary>
		public string Locale
		{
			get;
			internal set;
		}
		/// <summary>Gets the processor type.</summary>
		public string ProcessorType
		{
			get;
			internal set;
		}
		/// <summary>Gets the number of processors.</summary>
		public int ProcessorCount
		{
			// Defaults to zero when the value was never gathered; zero here means unknown, not no
			// processors.
			get;
			internal set;
		}
		/// <summary>Gets the physical RAM in MB.</summary>
		public long PhysicalRamInMB
		{
			get;
			internal set;
		}
		/// <summary>Gets the disk space in GB.</summary>
		public long DiskSpaceInGB
		{
			get;
			internal set;
		}
		/// <summary>Gets the network speed.</summary>
		public long NetworkSpeedInBytesPerSecond
		{
			get;
			internal set;
		}
		/// <summary>Gets the screen resolution.</summary>
		public string ScreenResolution
		{
			get;
			internal set;
		}
		/// <summary>Gets the windows experience index.</summary>
		public float? WindowsExperienceIndex
		{
			// Null when no experience index is available, which is why this is the only nullable
			// value in the class.
			get;
			internal set;
		}

		#endregion
	}
}
